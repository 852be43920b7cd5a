using System;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.SharedLocalModules
{
    public class UserObjectHandler
    {
        public event Action<Guid> UserObjectChanged;
        public event Action<Guid> UserObjectDeleted;
        public UserObject UserObject(Guid id) { throw new NotImplementedException(); }
        public UserObject UserObject(RoutePoint routePoint) { throw new NotImplementedException(); }
        public Guid Create(GlobePoint pos, string name) { throw new NotImplementedException(); }
        public Guid Create(GlobePoint pos, string name, string notes, SpecialUserObject type, GlobeArea zone, ZoneFlags zoneFlags, UserObjectFlags flags, bool flag) { throw new NotImplementedException(); }
        public void Delete(Guid id) { }
        public void Move(Guid id, GlobePoint pos) { }
        public void Move(Guid id, TDPair tds) { }
        public void MOB(GlobePoint pos) { }
        public RenamingResult Rename(Guid id, string name) { throw new NotImplementedException(); }
        public void SetNotes(Guid id, string notes) { }
        public void SetImage(Guid id, string imageKey, int color) { }
        public void SaveFlags(Guid id, UserObjectFlags mask, UserObjectFlags value) { }
        public void SetWarningZone(Guid id, GlobeArea area, ZoneFlags flags) { }
        public void Show(Guid id, string settingsID) { }
        public void Hide(Guid id, string settingsID) { }
        public Guid[] GetCachedUserObjectIDs() { throw new NotImplementedException(); }
        public Guid[] GetDisplayedUserObjectIDs() { throw new NotImplementedException(); }
        public ChartObjectInfo GetWaypointInfo(GlobePoint pos, Distance range) { throw new NotImplementedException(); }
        public void RetrieveUserObjects(Guid? id, bool flag) { }
        public void RefreshCache() { }
        public void UncacheHiddenUserObjects() { }
    }
}
