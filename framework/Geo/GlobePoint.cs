using System;
using Torrimex.Toolkit.AbstractNavClasses;

namespace Torrimex.Obdatra.Geo
{
    public struct GlobePoint : global::Torrimex.Obdatra.Geo.IPosition
    {
        public static readonly GlobePoint Zero;
        public GlobePoint(Angle lat, Angle lon) { }
        public bool IsZero { get; }
        public double LatDeg { get; }
        public double LonDeg { get; }
        public Angle Lat { get; }
        public Angle Lon { get; }
        public bool ExactlyEquals(GlobePoint other) { throw new NotImplementedException(); }
        public bool Equals(GlobePoint other, int precision) { throw new NotImplementedException(); }
        public GlobePoint Position { get { return this; } }
    }
}
