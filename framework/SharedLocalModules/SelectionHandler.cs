using System;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.SharedLocalModules
{
    public class SelectionHandler
    {
        public IPosition SelectedObject { get; }
        public Guid SelectedRoute { get; set; }
        public Guid SelectedRoutePoint { get; set; }
        public Guid SelectedWaypoint { get; set; }
        public Guid SelectedTrack { get; set; }
        public Guid SelectedTide { get; set; }
        public GlobePoint MarkerPosition { get; set; }
        public Guid Edited { get; }
        public IViewHandler EditedBy { get; set; }
        public bool LocallySelected { get; set; }
        public UserObject GetSelectedUserObject(bool create) { throw new NotImplementedException(); }
        public void Select(Guid routeID, Guid routePointID, Guid waypointID) { }
        public void Select(Guid routeID, Guid routePointID, Guid waypointID, bool flag) { }
        public void Deselect() { }
    }
}
