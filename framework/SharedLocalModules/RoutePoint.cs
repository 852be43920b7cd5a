using System;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>
    /// A point of a route; when it references a waypoint it lies on that waypoint.
    /// </summary>
    public class RoutePoint : IPosition
    {
        internal RoutePoint(Route route, GlobePoint position, Guid waypointID)
        {
            ID = Guid.NewGuid();
            Route = route;
            Position = position;
            WaypointID = waypointID;
            TimeCreated = DateTime.UtcNow;
        }

        public Guid ID { get; }
        public GlobePoint Position { get; internal set; }
        public Route Route { get; }
        public Guid WaypointID { get; internal set; }
        public DateTime TimeCreated { get; }

        public IPosition Waypoint()
        {
            return Route.Handler.UserObjects.UserObject(WaypointID);
        }
    }
}
