using System;

namespace Torrimex.Obdatra.Geo
{
    public struct Distance
    {
        public static readonly Distance Zero;
        public static Distance Meters(double meters) { throw new NotImplementedException(); }
        public double InMeters { get; }
        public static Duration operator /(Distance d, Speed s) { throw new NotImplementedException(); }
    }
}
