using System;

namespace Torrimex.Obdatra.SharedLocalModules
{
    public enum RouteType
    {
        Error,
        Temporary,
        Standard,
        Waypoint,
        Passage
    }
}
