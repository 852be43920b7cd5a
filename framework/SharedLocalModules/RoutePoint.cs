/*
 * A single route point: it has a fixed ID, an owning route and a creation time, plus a position
 * and a waypoint link that RouteHandler updates. Waypoint() resolves the link through the owning
 * route's handler.
 */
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
            _ID = Guid.NewGuid();
            _Route = route;
            Position = position;
            WaypointID = waypointID;
            // UtcNow, so TimeCreated doesn't depend on the local time zone.
            _TimeCreated = DateTime.UtcNow;
        }

        private readonly Guid _ID;
        public Guid ID
        {
            get { return _ID; }
        }

        private GlobePoint _Position;
        public GlobePoint Position
        {
            get { return _Position; }
            internal set { _Position = value; }
        }

        private readonly Route _Route;
        public Route Route
        {
            get { return _Route; }
        }

        private Guid _WaypointID;
        public Guid WaypointID
        {
            get { return _WaypointID; }
            internal set { _WaypointID = value; }
        }

        private readonly DateTime _TimeCreated;
        public DateTime TimeCreated
        {
            get { return _TimeCreated; }
        }

        /// <summary>
        /// Looks the link up on every call instead of keeping the object, so the result reflects
        /// the handler's current waypoints.
        /// </summary>
        public IPosition Waypoint()
        {
            return Route.Handler.UserObjects.UserObject(WaypointID);
        }
    }
}
