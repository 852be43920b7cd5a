/*
 * A temperature in degrees Celsius; Unknown is NaN, which == never matches, so test it with
 * IsUnknown.
 */
namespace Torrimex.Obdatra.Geo
{
    public struct Temperature
    {
        public static readonly Temperature Unknown = new Temperature(double.NaN);

        private readonly double _Celsius;

        private Temperature(double celsius)
        {
            _Celsius = celsius;
        }

        public static Temperature Celsius(double celsius) { return new Temperature(celsius); }

        public double InCelsius { get { return _Celsius; } }

        public bool IsUnknown() { return double.IsNaN(_Celsius); }
    }
}
