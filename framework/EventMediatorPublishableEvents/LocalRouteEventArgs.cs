/*
 * Event whose three values are, in order, the route Guid, its LocalRouteEventTypeEnum type and a
 * settings ID.
 */
using System;

namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public class LocalRouteEventArgs : MediatorEventArgs
    {
        public LocalRouteEventArgs(Guid routeID, LocalRouteEventTypeEnum type, string settingsID) : base(routeID, type, settingsID) { }
    }
}
