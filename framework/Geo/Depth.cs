using System;

namespace Torrimex.Obdatra.Geo
{
    public struct Depth
    {
        public static readonly Depth Unknown;
        public double InMeters { get; }
        public bool IsUnknown() { throw new NotImplementedException(); }
    }
}
