/*
 * Owns the list of routes and every edit to them, announcing each through RouteChanged or
 * RouteDeleted with the route's ID. Route points may be linked to waypoints held by the user
 * object handler: the constructor subscribes to its change and delete events, and
 * NormalizeRouteLib then moves linked points onto their waypoints or unlinks them. The selection
 * handler records which route is under edit; only one route may be edited at a time, and a route
 * under edit or followed by the voyage can't be deleted. Names are compared case-insensitively,
 * and generated names avoid both route and waypoint names.
 */
using System;
using System.Collections.Generic;
using Torrimex.Obdatra.EventMediator;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.RoutesTracks;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>
    /// The routes, kept in memory: the cache is the store, so the retrieve and cache calls have nothing to fetch.
    /// Route points that reference a waypoint lie on it: they follow it when it moves and let go when it is deleted.
    /// </summary>
    public class RouteHandler
    {
        /// <summary>
        /// Insertion order is kept; it is the order of the returned ID arrays and of the FindPoint
        /// search.
        /// </summary>
        private readonly List<Route> _Routes = new List<Route>();

        public RouteHandler(UserObjectHandler userObjects, SelectionHandler selection)
        {
            _UserObjects = userObjects;
            _Selection = selection;
            // Gives the selection handler its way back to routes and waypoints, which
            // SelectedObject and GetSelectedUserObject use.
            selection.Routes = this;
            // Any waypoint change or deletion renormalizes every route, not only the routes linked
            // to that waypoint.
            userObjects.UserObjectChanged += delegate { NormalizeRouteLib(); };
            userObjects.UserObjectDeleted += delegate { NormalizeRouteLib(); };
        }

        public event Action<Guid> RouteChanged;
        public event Action<Guid> RouteDeleted;

        private readonly UserObjectHandler _UserObjects;
        internal UserObjectHandler UserObjects
        {
            get { return _UserObjects; }
        }

        private readonly SelectionHandler _Selection;
        internal SelectionHandler Selection
        {
            get { return _Selection; }
        }

        /// <summary>
        /// Null until assigned; while it is null, ActiveRoutePoint returns null and DeleteRoute has
        /// no followed route to protect.
        /// </summary>
        private VoyageHandler _Voyage;
        internal VoyageHandler Voyage
        {
            get { return _Voyage; }
            set { _Voyage = value; }
        }

        public GlobePoint SelectedRoutePointPosition
        {
            get
            {
                RoutePoint point = FindPoint(Selection.SelectedRoutePoint);
                // GlobePoint.Zero when no route point is selected or the selected point's route
                // has been removed.
                return point == null ? GlobePoint.Zero : point.Position;
            }
        }

        public Route Route(Guid routeID)
        {
            return _Routes.Find(delegate(Route r) { return r.ID == routeID; });
        }

        public RoutePoint ActiveRoutePoint()
        {
            return Voyage == null ? null : FindPoint(Voyage.CurrentRoutePointID);
        }

        public bool BeginEditRoute(Guid routeID)
        {
            // Fails for an unknown route or while a different route is under edit; beginning the
            // route already under edit a second time succeeds.
            if (Route(routeID) == null || (Selection.Edited != Guid.Empty && Selection.Edited != routeID))
            {
                return false;
            }
            Selection.Edited = routeID;
            EventMediatorFacade.Publish(new LocalRouteEventArgs(routeID, LocalRouteEventTypeEnum.Saved, null));
            return true;
        }

        /// <summary>
        /// Ends the edit of a route with the points the user left (their route point ids, Guid.Empty for new ones):
        /// no point deletes the route, one point leaves a waypoint instead of a route, more replace the route's points.
        /// </summary>
        public RouteSaveInfo FinishEditRoute(Guid routeID, Guid[] routePointIDs, GlobePoint[] positions, Guid[] waypointIDs, string settingsID)
        {
            // The edit lock is released first, even when the route turns out to be missing.
            if (Selection.Edited == routeID)
            {
                Selection.Edited = Guid.Empty;
                Selection.EditedBy = null;
            }
            Route route = Route(routeID);
            // Fewer than two positions can't form a route, so the route is removed without
            // deleting its waypoints. With no positions, or with no route at all, the result is
            // Error with an empty ID.
            if (route == null || positions.Length < 2)
            {
                Remove(route, false);
                if (route == null || positions.Length == 0)
                {
                    return new RouteSaveInfo(Guid.Empty, RouteType.Error);
                }
                // The single position becomes a waypoint: the first entry of waypointIDs is reused
                // when it names an existing user object; otherwise a new waypoint is created at
                // positions[0] with a generated name.
                Guid id = UserObjects.UserObject(waypointIDs[0]) != null ? waypointIDs[0] : UserObjects.Create(positions[0], GenerateName("_PrefixWaypoint"));
                return new RouteSaveInfo(id, RouteType.Waypoint);
            }
            List<RoutePoint> points = new List<RoutePoint>();
            // routePointIDs and waypointIDs are read at each index of positions, so they must be
            // at least as long. Points whose ID is still in the route keep their ID and creation
            // time; every other position gets a new point.
            for (int i = 0; i < positions.Length; i++)
            {
                RoutePoint point = route.Point(routePointIDs[i]);
                if (point == null)
                {
                    point = new RoutePoint(route, positions[i], Guid.Empty);
                }
                point.Position = positions[i];
                point.WaypointID = waypointIDs[i];
                points.Add(point);
            }
            // The list is replaced only after all points are built, so points the user dropped are
            // discarded and the new order follows the arrays.
            route.Points.Clear();
            route.Points.AddRange(points);
            Changed(route);
            EventMediatorFacade.Publish(new LocalRouteEventArgs(routeID, LocalRouteEventTypeEnum.Saved, settingsID));
            return new RouteSaveInfo(routeID, RouteType.Passage);
        }

        public RenamingResult ChangeRouteName(Guid routeID, string name)
        {
            Route route = Route(routeID);
            if (route == null)
            {
                return RenamingResult.NotFound;
            }
            // Temporary routes are ignored, and the comparison is ordinal and case-insensitive:
            // renaming to "ALPHA" fails when another non-temporary route is named "Alpha", yet a
            // route may change the case of its own name.
            if (_Routes.Exists(delegate(Route r) { return r != route && !r.IsTemporary && SameName(r.Name, name); }))
            {
                return RenamingResult.ErrorDuplicateName;
            }
            route.Name = name;
            Changed(route);
            return RenamingResult.Renamed;
        }

        /// <summary>
        /// Copies a route (points and their waypoint references) under the name, numbered when the name is taken.
        /// </summary>
        public Guid CopyRoute(Guid routeID, string name)
        {
            Route source = Route(routeID);
            if (source == null)
            {
                return Guid.Empty;
            }
            string unique = name;
            // NameInUse covers all routes and all user object names; when "Leg" is taken, "Leg 2"
            // is tried, then "Leg 3", and so on.
            for (int n = 2; NameInUse(unique); n++)
            {
                unique = name + " " + n;
            }
            // The copy is Standard even when the source is a temporary route.
            Route copy = Add(unique, RouteType.Standard);
            // Each copied point gets a new ID but keeps the same waypoint link, so the waypoint
            // gains one reference per copied point.
            copy.Points.AddRange(source.Points.ConvertAll(delegate(RoutePoint p) { return new RoutePoint(copy, p.Position, p.WaypointID); }));
            Changed(copy);
            return copy.ID;
        }

        public int CountWaypointReferences(Guid waypointID)
        {
            return WaypointReferences(waypointID).Length;
        }

        /// <summary>
        /// The route points, in all routes, that reference the waypoint.
        /// </summary>
        public Guid[] WaypointReferences(Guid waypointID)
        {
            // Guid.Empty marks an unlinked point, so asking for it returns nothing instead of
            // every unlinked point.
            if (waypointID == Guid.Empty)
            {
                return new Guid[0];
            }
            List<Guid> ids = new List<Guid>();
            foreach (Route route in _Routes)
            {
                foreach (RoutePoint point in route.Points)
                {
                    if (point.WaypointID == waypointID)
                    {
                        ids.Add(point.ID);
                    }
                }
            }
            return ids.ToArray();
        }

        /// <summary>
        /// Creates an empty route and begins its edit; Guid.Empty while another route is being edited.
        /// </summary>
        public Guid CreateRoute(string name)
        {
            // Refused while any route is under edit; otherwise the BeginEditRoute call below
            // succeeds, because the route now exists and nothing else is being edited.
            if (Selection.Edited != Guid.Empty)
            {
                return Guid.Empty;
            }
            Route route = Add(name, RouteType.Standard);
            Changed(route);
            BeginEditRoute(route.ID);
            return route.ID;
        }

        /// <summary>
        /// Deletes a route that is neither followed nor edited; with deleteWaypoints also the auto-delete waypoints
        /// that no other route references.
        /// </summary>
        public bool DeleteRoute(Guid routeID, bool deleteWaypoints)
        {
            Route route = Route(routeID);
            // A route that is under edit or is the voyage's current route stays.
            if (route == null || routeID == Selection.Edited || (Voyage != null && Voyage.CurrentRouteID == routeID))
            {
                return false;
            }
            Remove(route, deleteWaypoints);
            return true;
        }

        /// <summary>
        /// Removes a route point; a route left without points is deleted.
        /// </summary>
        public void DeleteRoutePoint(Guid routeID, Guid routePointID)
        {
            Route route = Route(routeID);
            // RemoveAll returns zero for an unknown point, which ends the call without raising any
            // event.
            if (route == null || route.Points.RemoveAll(delegate(RoutePoint p) { return p.ID == routePointID; }) == 0)
            {
                return;
            }
            // An emptied route is removed with RouteDeleted only, and its waypoints are kept.
            if (route.Count == 0)
            {
                Remove(route, false);
            }
            else
            {
                Changed(route);
            }
        }

        /// <summary>
        /// Inserts a point before the one at index (a negative index appends it); Guid.Empty when there is no such route.
        /// </summary>
        public Guid InsertRoutePoint(Guid routeID, int index, GlobePoint pos, Guid waypointID)
        {
            Route route = Route(routeID);
            if (route == null)
            {
                return Guid.Empty;
            }
            RoutePoint point = new RoutePoint(route, pos, waypointID);
            // Out-of-range indexes append: with Count 3, an index of -1 or 5 both insert at 3,
            // while index 0 puts the point first.
            route.Points.Insert(index < 0 || index > route.Count ? route.Count : index, point);
            Changed(route);
            return point.ID;
        }

        /// <summary>
        /// Moves a route point; one that references a waypoint moves the waypoint, and with it every point on it.
        /// </summary>
        public void MoveRoutePoint(Guid routeID, Guid routePointID, GlobePoint pos)
        {
            RoutePoint point = FindPoint(routePointID);
            if (point == null || point.Route.ID != routeID)
            {
                return;
            }
            // For a linked point, only the waypoint is moved here; the point's own Position is
            // updated by NormalizeRouteLib, which runs on UserObjectChanged and also brings along
            // every other point linked to that waypoint.
            if (UserObjects.UserObject(point.WaypointID) != null)
            {
                UserObjects.Move(point.WaypointID, pos);
            }
            else
            {
                point.Position = pos;
                Changed(point.Route);
            }
        }

        public bool SwapRoutePoints(Route route, int index1, int index2)
        {
            // Contains rejects a Route object that has already been removed from this handler;
            // Point(int) rejects out-of-range indexes.
            if (route == null || !_Routes.Contains(route) || route.Point(index1) == null || route.Point(index2) == null)
            {
                return false;
            }
            RoutePoint point = route.Points[index1];
            route.Points[index1] = route.Points[index2];
            route.Points[index2] = point;
            Changed(route);
            return true;
        }

        public bool ReverseRoute(Guid routeID)
        {
            Route route = Route(routeID);
            if (route == null)
            {
                return false;
            }
            // The reversal is done in place, so point IDs and waypoint links are kept.
            route.Points.Reverse();
            Changed(route);
            return true;
        }

        /// <summary>
        /// The translated prefix followed by the lowest number that no route or waypoint name uses.
        /// </summary>
        public string GenerateName(string prefix)
        {
            // The translated prefix and the number are joined without a space: if the text is P
            // and both P1 and P2 are in use, the result is P3.
            string text = LT.Get(prefix);
            int n = 1;
            while (NameInUse(text + n))
            {
                n++;
            }
            return text + n;
        }

        /// <param name="includeTemporary">whether go-to routes are included</param>
        public Guid[] GetCachedRouteIDs(bool includeTemporary)
        {
            // FindAll and ConvertAll build new lists, so the returned array is a snapshot that
            // later edits don't change.
            return _Routes.FindAll(delegate(Route r) { return includeTemporary || !r.IsTemporary; }).ConvertAll(delegate(Route r) { return r.ID; }).ToArray();
        }

        public Guid[] GetDisplayedRouteIDs()
        {
            return _Routes.FindAll(delegate(Route r) { return r.Display; }).ConvertAll(delegate(Route r) { return r.ID; }).ToArray();
        }

        public void Show(Guid routeID, string settingsID)
        {
            SetDisplay(Route(routeID), true);
        }

        public void Hide(Guid routeID, string settingsID)
        {
            SetDisplay(Route(routeID), false);
        }

        public void ShowRoutesSharingWaypoint(Guid waypointID, string settingsID)
        {
            foreach (Route route in _Routes.FindAll(delegate(Route r) { return r.Points.Exists(delegate(RoutePoint p) { return p.WaypointID == waypointID; }); }))
            {
                SetDisplay(route, true);
            }
        }

        /// <summary>
        /// Puts every route point that references a waypoint on it and drops references to deleted waypoints.
        /// </summary>
        public void NormalizeRouteLib()
        {
            // A copy of the list is iterated because RouteChanged handlers run inside the loop,
            // and a change to _Routes would invalidate a live enumerator.
            foreach (Route route in _Routes.ToArray())
            {
                bool changed = false;
                foreach (RoutePoint point in route.Points.FindAll(delegate(RoutePoint p) { return p.WaypointID != Guid.Empty; }))
                {
                    UserObject uo = UserObjects.UserObject(point.WaypointID);
                    if (uo == null)
                    {
                        // The waypoint is gone: the link is cleared and the point stays where it
                        // was.
                        point.WaypointID = Guid.Empty;
                        changed = true;
                    }
                    else if (!uo.Position.ExactlyEquals(point.Position))
                    {
                        // ExactlyEquals means any difference at all moves the point onto the
                        // waypoint; RouteChanged fires once per route, however many of its points
                        // moved.
                        point.Position = uo.Position;
                        changed = true;
                    }
                }
                if (changed)
                {
                    Changed(route);
                }
            }
        }

        public void RefreshCache()
        {
        }

        public void UncacheHiddenRoutes()
        {
        }

        public void RetrieveRoutes(RouteQueryType queryType, string filter)
        {
        }

        internal static bool SameName(string a, string b)
        {
            // Ordinal and case-insensitive, so "route" and "ROUTE" count as one name whatever the
            // culture.
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        internal RoutePoint FindPoint(Guid routePointID)
        {
            // Searches the routes in list order and returns the first match.
            foreach (Route route in _Routes)
            {
                RoutePoint point = route.Point(routePointID);
                if (point != null)
                {
                    return point;
                }
            }
            return null;
        }

        internal Route CreateTemporaryRoute(GlobePoint pos)
        {
            // The name isn't made unique; ChangeRouteName's duplicate check skips temporary
            // routes, but NameInUse still counts them.
            Route route = Add(LT.Get("Go To"), RouteType.Temporary);
            route.Points.Add(new RoutePoint(route, pos, Guid.Empty));
            Changed(route);
            return route;
        }

        internal void LinkWaypoint(RoutePoint point, Guid waypointID)
        {
            point.WaypointID = waypointID;
            // Only the link is set; the point's position is left as it is.
            Changed(point.Route);
        }

        internal void Remove(Route route, bool deleteWaypoints)
        {
            // Remove returns false for a route that isn't in the list, so a second removal raises
            // no second RouteDeleted.
            if (route == null || !_Routes.Remove(route))
            {
                return;
            }
            // The route is already out of _Routes at this point, so the reference counts below
            // ignore its own points.
            if (RouteDeleted != null)
            {
                RouteDeleted(route.ID);
            }
            if (deleteWaypoints)
            {
                List<Guid> ids = new List<Guid>();
                foreach (RoutePoint point in route.Points)
                {
                    // Each waypoint is checked once, even when several points link to it.
                    if (!ids.Contains(point.WaypointID))
                    {
                        ids.Add(point.WaypointID);
                    }
                }
                foreach (Guid id in ids)
                {
                    UserObject uo = UserObjects.UserObject(id);
                    // Only auto-delete waypoints that no remaining route links to are deleted: a
                    // waypoint that another route also uses once stays.
                    if (uo != null && uo.AutoDelete && CountWaypointReferences(id) == 0)
                    {
                        UserObjects.Delete(id);
                    }
                }
            }
        }

        private bool NameInUse(string name)
        {
            // Temporary routes count too, and user object names are checked through UserObjects.
            return _Routes.Exists(delegate(Route r) { return SameName(r.Name, name); }) || UserObjects.NameInUse(name);
        }

        private Route Add(string name, RouteType routeType)
        {
            Route route = new Route(this, name, routeType);
            _Routes.Add(route);
            return route;
        }

        private void SetDisplay(Route route, bool display)
        {
            if (route != null)
            {
                // RouteChanged is raised even when the display flag didn't change.
                route.Display = display;
                Changed(route);
            }
        }

        private void Changed(Route route)
        {
            if (RouteChanged != null)
            {
                RouteChanged(route.ID);
            }
        }
    }
}
