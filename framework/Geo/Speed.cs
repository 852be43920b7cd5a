using System;

namespace Torrimex.Obdatra.Geo
{
    public struct Speed
    {
        public double InMetersPerSecond { get; }
    }
}
