/*
 * Holds a speed in metres per second, made only through Knots.
 */
namespace Torrimex.Obdatra.Geo
{
    public struct Speed
    {
        private readonly double _MetersPerSecond;

        private Speed(double metersPerSecond)
        {
            _MetersPerSecond = metersPerSecond;
        }

        /// <summary>
        /// A knot is 1852 m per hour, so 10 knots is about 5.14 m/s.
        /// </summary>
        public static Speed Knots(double knots) { return new Speed(knots * 1852.0 / 3600.0); }

        public double InMetersPerSecond { get { return _MetersPerSecond; } }
    }
}
