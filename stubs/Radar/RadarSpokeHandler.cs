using System;

namespace Torrimex.Obdatra.SharedLocalModules
{
    public class RadarSpokeHandler
    {
        public bool ProcessSpokes { get; set; }
    }
}
