using System;
using Torrimex.Obdatra.Geo;
using Torrimex.Toolkit.AbstractNavClasses;

namespace Torrimex.Obdatra.SharedLocalModules
{
    public class RoutePoint : global::Torrimex.Obdatra.Geo.IPosition
    {
        public Guid ID { get; }
        public GlobePoint Position { get; }
        public Route Route { get; }
        public Guid WaypointID { get; }
        public DateTime TimeCreated { get; }
        public IPosition Waypoint() { throw new NotImplementedException(); }
    }
}
