/*
 * A mutable struct holding degrees, made by Deg or Rad; To360 and To180 change it in place, so
 * they must be called on a variable, since on a property's copy they change only the copy.
 */
using System;

namespace Torrimex.Obdatra.Geo
{
    public struct Angle
    {
        public static readonly Angle Zero;

        private double _Deg;

        private Angle(double degrees)
        {
            _Deg = degrees;
        }

        public static Angle Deg(double degrees) { return new Angle(degrees); }

        public static Angle Rad(double radians) { return new Angle(radians * 180.0 / Math.PI); }

        public double InDeg { get { return _Deg; } }

        public double InRad { get { return _Deg * Math.PI / 180.0; } }

        /// <summary>Normalises to [0, 360).</summary>
        public void To360()
        {
            // Whole turns are removed: -30 gives -30 + 360 = 330, and 725 gives 5.
            _Deg -= 360.0 * Math.Floor(_Deg / 360.0);
            // Rounding can leave a tiny negative such as -1e-14 as exactly 360 here, which is
            // folded to 0.
            if (_Deg >= 360.0)
            {
                _Deg = 0;
            }
        }

        /// <summary>Normalises to (-180, 180].</summary>
        public void To180()
        {
            To360();
            // After To360, 190 becomes -170, while 180 itself stays.
            if (_Deg > 180.0)
            {
                _Deg -= 360.0;
            }
        }

        public static Angle operator +(Angle a, Angle b) { return new Angle(a._Deg + b._Deg); }

        public static Angle operator -(Angle a, Angle b) { return new Angle(a._Deg - b._Deg); }
    }
}
