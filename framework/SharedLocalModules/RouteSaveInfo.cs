using System;

namespace Torrimex.Obdatra.SharedLocalModules
{
    public class RouteSaveInfo
    {
        public Guid ID { get; }
        public RouteType RouteType { get; }
    }
}
