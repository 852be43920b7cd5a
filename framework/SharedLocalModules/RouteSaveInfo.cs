using System;

namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>
    /// What finishing a route edit left: a route (Passage), a waypoint (Waypoint) or nothing (Error, empty ID).
    /// </summary>
    public class RouteSaveInfo
    {
        public RouteSaveInfo(Guid id, RouteType routeType)
        {
            ID = id;
            RouteType = routeType;
        }

        public Guid ID { get; }
        public RouteType RouteType { get; }
    }
}
