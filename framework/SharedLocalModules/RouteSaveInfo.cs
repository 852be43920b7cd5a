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
            _ID = id;
            _RouteType = routeType;
        }

        private readonly Guid _ID;
        public Guid ID
        {
            get { return _ID; }
        }

        private readonly RouteType _RouteType;
        public RouteType RouteType
        {
            get { return _RouteType; }
        }
    }
}
