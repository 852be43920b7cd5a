using System;

namespace Torrimex.Obdatra.Geo
{
    public struct Angle
    {
        public static readonly Angle Zero;
        public static Angle Deg(double degrees) { throw new NotImplementedException(); }
        public double InDeg { get; }
        public void To360() { }
        public void To180() { }
        public static Angle operator -(Angle a, Angle b) { throw new NotImplementedException(); }
    }
}
