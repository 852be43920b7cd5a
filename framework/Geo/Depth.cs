/*
 * A depth in metres; Unknown is NaN, and since NaN never equals itself with ==, test it with
 * IsUnknown.
 */
namespace Torrimex.Obdatra.Geo
{
    public struct Depth
    {
        public static readonly Depth Unknown = new Depth(double.NaN);

        private readonly double _Meters;

        private Depth(double meters)
        {
            _Meters = meters;
        }

        public static Depth Meters(double meters) { return new Depth(meters); }

        public double InMeters { get { return _Meters; } }

        public bool IsUnknown() { return double.IsNaN(_Meters); }
    }
}
