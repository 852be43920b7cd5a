using System;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.SharedLocalModules
{
    public class NavSettingsHandler
    {
        public Speed CruisingSpeed { get; }
        public Angle GuardZoneHalfAngle { get; }
        public Duration LookAheadTime { get; }
    }
}
