using System;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Toolkit.AbstractNavClasses;

namespace Torrimex.Obdatra.SharedUI
{
    public class RoutePointShape : global::Torrimex.Obdatra.UICanvas.IShape, global::Torrimex.Obdatra.Geo.IPosition
    {
        public RoutePointShape(RouteShape route, GlobePoint pos) { }
        public RouteShape RouteShape { get; }
        public Guid RoutePointID { get; }
        public Guid WaypointID { get; set; }
        public GlobePoint Position { get; }
        public bool LocalEditMode { get; }
        public RoutePoint RoutePoint() { throw new NotImplementedException(); }
        public bool Contains(IGlobeContext g, GlobePoint pos) { throw new NotImplementedException(); }
        public void Draw(IGlobeContext g) { }
        public string Label { get; set; }
        public void Move(GlobePoint pos) { }
        public void OnRemove() { }
    }
}
