/*
 * An immutable latitude and longitude in degrees that is its own IPosition; Lat and Lon wrap the
 * stored degrees in new Angle values on each read.
 */
using System;

namespace Torrimex.Obdatra.Geo
{
    public struct GlobePoint : IPosition
    {
        public static readonly GlobePoint Zero;

        private readonly double _Lat;
        private readonly double _Lon;

        public GlobePoint(Angle lat, Angle lon)
        {
            _Lat = lat.InDeg;
            _Lon = lon.InDeg;
        }

        /// <summary>
        /// Zero and a real point at 0°, 0° look the same here.
        /// </summary>
        public bool IsZero { get { return _Lat == 0 && _Lon == 0; } }

        public double LatDeg { get { return _Lat; } }

        public double LonDeg { get { return _Lon; } }

        public Angle Lat { get { return Angle.Deg(_Lat); } }

        public Angle Lon { get { return Angle.Deg(_Lon); } }

        public bool ExactlyEquals(GlobePoint other)
        {
            return _Lat == other._Lat && _Lon == other._Lon;
        }

        /// <summary>Equal to within half a unit of the given decimal place of a degree.</summary>
        public bool Equals(GlobePoint other, int precision)
        {
            // Precision 4 gives a tolerance of 0.00005° on each coordinate.
            double tolerance = 0.5 * Math.Pow(10, -precision);
            return Math.Abs(_Lat - other._Lat) < tolerance && Math.Abs(_Lon - other._Lon) < tolerance;
        }

        public GlobePoint Position { get { return this; } }
    }
}
