using System;

namespace Torrimex.Obdatra.SharedLocalModules
{
    public class RadarTestPatternGenerator
    {
        public bool Enabled { get; }
    }
}
