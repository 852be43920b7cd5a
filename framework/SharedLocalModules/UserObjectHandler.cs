/*
 * Keeps every waypoint in one dictionary keyed by ID and makes all changes to them. Each edit goes
 * through Update, which looks the waypoint up, applies a change delegate and then raises
 * UserObjectChanged; Create raises that event too, and Delete raises UserObjectDeleted. The edits
 * that record user content (Rename, SetNotes, SetWarningZone) can only clear AutoDelete, never set
 * it. Lookups and listings scan the dictionary, so their order follows its enumeration.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Torrimex.Obdatra.Common.UnitConversion;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SetupProperties;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>
    /// The user waypoints, kept in memory: the cache is the store, so the retrieve and cache calls have nothing to fetch.
    /// </summary>
    public class UserObjectHandler
    {
        private readonly Dictionary<Guid, UserObject> _Objects = new Dictionary<Guid, UserObject>();

        public event Action<Guid> UserObjectChanged;
        public event Action<Guid> UserObjectDeleted;

        public UserObject UserObject(Guid id)
        {
            UserObject uo;
            // TryGetValue leaves uo null for an unknown ID, so callers get null rather than an
            // exception.
            _Objects.TryGetValue(id, out uo);
            return uo;
        }

        /// <summary>
        /// The waypoint a route point references, else one lying exactly on it (a go-to point).
        /// </summary>
        public UserObject UserObject(RoutePoint routePoint)
        {
            if (routePoint == null)
            {
                return null;
            }
            UserObject referenced = UserObject(routePoint.WaypointID);
            if (referenced != null)
            {
                return referenced;
            }
            // With no referenced waypoint, the first one the dictionary yields at exactly the
            // route point's position wins; that order is not defined.
            foreach (UserObject uo in _Objects.Values)
            {
                if (uo.Position.ExactlyEquals(routePoint.Position))
                {
                    return uo;
                }
            }
            return null;
        }

        public Guid Create(GlobePoint pos, string name)
        {
            // A plain named waypoint: no notes or zone, name shown, not auto-delete.
            return Create(pos, name, null, SpecialUserObject.Waypoint, null, ZoneFlags.None, UserObjectFlags.ShowName, false);
        }

        public Guid Create(GlobePoint pos, string name, string notes, SpecialUserObject type, GlobeArea zone, ZoneFlags zoneFlags, UserObjectFlags flags, bool autoDelete)
        {
            UserObject uo = new UserObject(pos, name, notes, flags, autoDelete);
            uo.WarningZones = zone;
            // Dictionary.Add would throw on a repeated key; the IDs come from Guid.NewGuid in the
            // constructor.
            _Objects.Add(uo.ID, uo);
            Changed(uo);
            return uo.ID;
        }

        /// <summary>
        /// Deletes a waypoint; the route points that referenced it keep their place without the reference.
        /// </summary>
        public void Delete(Guid id)
        {
            // Remove returns false for an unknown ID, so no event is raised then.
            if (_Objects.Remove(id) && UserObjectDeleted != null)
            {
                UserObjectDeleted(id);
            }
        }

        public void Move(Guid id, GlobePoint pos)
        {
            Update(id, delegate(UserObject uo)
            {
                uo.Position = pos;
                // A position set directly no longer comes from time differences, so the pair is
                // emptied and GRI goes back to -1.
                uo.TDPair = new TDPair();
                uo.GRI = -1;
            });
        }

        public void Move(Guid id, TDPair tds)
        {
            // The chain index is read once, before the update, and stored with the pair.
            short gri = GlobalProperties.Instance.NavigationGRIIndex;
            Update(id, delegate(UserObject uo)
            {
                uo.Position = tds.ToPosition(gri, uo.Position);
                uo.TDPair = tds;
                uo.GRI = gri;
            });
        }

        public void MOB(GlobePoint pos)
        {
            Guid id = Create(pos, LT.Get("MOB"), null, SpecialUserObject.Waypoint, null, ZoneFlags.None,
                UserObjectFlags.MOB | UserObjectFlags.Movable | UserObjectFlags.ShowName, false);
            // Create has already raised UserObjectChanged once; SetImage raises it a second time
            // for the MOB image.
            SetImage(id, "MOB", 1);
        }

        public RenamingResult Rename(Guid id, string name)
        {
            UserObject uo = UserObject(id);
            if (uo == null)
            {
                return RenamingResult.NotFound;
            }
            foreach (UserObject o in _Objects.Values)
            {
                // The waypoint itself is skipped, so renaming to its current name is allowed; any
                // other waypoint with a SameName match blocks it.
                if (o != uo && RouteHandler.SameName(o.Name, name))
                {
                    return RenamingResult.ErrorDuplicateName;
                }
            }
            // An unchanged name raises no event and leaves AutoDelete as it was, yet the call
            // still returns Renamed.
            if (uo.Name != name)
            {
                Update(id, delegate(UserObject o)
                {
                    o.Name = name;
                    o.AutoDelete = false;
                });
            }
            return RenamingResult.Renamed;
        }

        public void SetNotes(Guid id, string notes)
        {
            Update(id, delegate(UserObject uo)
            {
                uo.Notes = notes == null ? string.Empty : notes;
                // &= can only clear the flag: setting notes of any text clears it, and setting
                // empty notes later does not restore it.
                uo.AutoDelete &= uo.Notes.Length == 0;
            });
        }

        public void SetImage(Guid id, string imageKey, int color)
        {
            Update(id, delegate(UserObject uo)
            {
                uo.ImageID = imageKey;
                uo.ColorID = (byte)color;
            });
        }

        public void SaveFlags(Guid id, UserObjectFlags mask, UserObjectFlags value)
        {
            // Only bits in mask change: flags ShowName | Movable (5) with mask and value
            // UserHidden become 7.
            Update(id, delegate(UserObject uo) { uo.UserFlags = (uo.UserFlags & ~mask) | (value & mask); });
        }

        /// <summary>
        /// Sets the warning zone (a Circle) or removes it (null).
        /// </summary>
        public void SetWarningZone(Guid id, GlobeArea area, ZoneFlags flags)
        {
            Update(id, delegate(UserObject uo)
            {
                uo.WarningZones = area;
                uo.AutoDelete &= area == null;
            });
        }

        public void Show(Guid id, string settingsID)
        {
            SaveFlags(id, UserObjectFlags.UserHidden, 0);
        }

        public void Hide(Guid id, string settingsID)
        {
            SaveFlags(id, UserObjectFlags.UserHidden, UserObjectFlags.UserHidden);
        }

        public Guid[] GetCachedUserObjectIDs()
        {
            // A copied array, so callers may hold it while waypoints are added or deleted.
            return new List<Guid>(_Objects.Keys).ToArray();
        }

        public Guid[] GetDisplayedUserObjectIDs()
        {
            List<Guid> ids = new List<Guid>();
            foreach (UserObject uo in _Objects.Values)
            {
                if (uo.Display)
                {
                    ids.Add(uo.ID);
                }
            }
            return ids.ToArray();
        }

        /// <summary>
        /// One line (name, position, then notes) for each displayed waypoint within range of the position.
        /// </summary>
        public ChartObjectInfo GetWaypointInfo(GlobePoint pos, Distance range)
        {
            IGlobeCalc calc = GlobeCalc.Instance(Curve.Rhumb);
            StringBuilder text = new StringBuilder();
            foreach (UserObject uo in _Objects.Values)
            {
                // Uses rhumb-line distance with the range inclusive; hidden waypoints are skipped
                // even when close.
                if (uo.Display && calc.Length(pos, uo.Position).InMeters <= range.InMeters)
                {
                    // Each entry starts with a line break, so a non-empty result begins with one,
                    // and no match gives an empty string.
                    text.AppendLine().AppendFormat(NauticalFormatProvider.Instance, "{0}  {1:ns.Latitude} {2:ns.Longitude}", uo.Name, uo.Position.LatDeg, uo.Position.LonDeg);
                    if (uo.Notes.Length > 0)
                    {
                        text.AppendLine().Append(uo.Notes);
                    }
                }
            }
            return new ChartObjectInfo(text.ToString(), null);
        }

        public void RetrieveUserObjects(Guid? id, bool flag)
        {
        }

        public void RefreshCache()
        {
        }

        public void UncacheHiddenUserObjects()
        {
        }

        /// <summary>
        /// Unlike Rename, no waypoint is excluded here, so a waypoint's own name counts as in use.
        /// </summary>
        internal bool NameInUse(string name)
        {
            foreach (UserObject uo in _Objects.Values)
            {
                if (RouteHandler.SameName(uo.Name, name))
                {
                    return true;
                }
            }
            return false;
        }

        private void Update(Guid id, Action<UserObject> change)
        {
            UserObject uo = UserObject(id);
            if (uo != null)
            {
                // The change is applied before the event, so listeners read the new state.
                change(uo);
                Changed(uo);
            }
        }

        private void Changed(UserObject uo)
        {
            if (UserObjectChanged != null)
            {
                UserObjectChanged(uo.ID);
            }
        }
    }
}
