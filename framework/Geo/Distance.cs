/*
 * A distance in metres; Zero, the default, is 0 m.
 */
namespace Torrimex.Obdatra.Geo
{
    public struct Distance
    {
        public static readonly Distance Zero;

        private readonly double _Meters;

        private Distance(double meters)
        {
            _Meters = meters;
        }

        public static Distance Meters(double meters) { return new Distance(meters); }

        public double InMeters { get { return _Meters; } }

        public static Distance operator +(Distance a, Distance b) { return new Distance(a._Meters + b._Meters); }

        /// <summary>
        /// Dividing by a speed gives seconds: 1852 m at 1 m/s is 1852 s; at zero speed the result
        /// is infinite or NaN, which ToShortString shows as "--".
        /// </summary>
        public static Duration operator /(Distance d, Speed s) { return Duration.Seconds(d._Meters / s.InMetersPerSecond); }
    }
}
