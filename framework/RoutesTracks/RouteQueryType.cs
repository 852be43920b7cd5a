using System;

namespace Torrimex.Obdatra.RoutesTracks
{
    public enum RouteQueryType
    {
        Name
    }
}
