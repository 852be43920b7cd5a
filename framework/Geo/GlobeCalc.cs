/*
 * Course, length and destination on a sphere, along a great circle or a rhumb line; Instance hands
 * out one of two shared, stateless calculators chosen by Curve. DeltaLon takes the shorter way
 * round in longitude, and Psi and Stretch give the stretched latitude and east-west scale the
 * rhumb formulas need.
 */
using System;

namespace Torrimex.Obdatra.Geo
{
    /// <summary>
    /// Lengths and courses on a sphere on which one minute of latitude is one nautical mile,
    /// along the great circle (Geodesic, GreatCircle) or the rhumb line (Rhumb, Loxodrome).
    /// </summary>
    public class GlobeCalc : IGlobeCalc
    {
        /// <summary>
        /// About 6,366,707 m, the radius on which 1/60° of arc is exactly 1852 m.
        /// </summary>
        public const double EarthRadius = 1852.0 * 60.0 * 180.0 / Math.PI;

        private static readonly GlobeCalc _GreatCircle = new GlobeCalc(false);
        private static readonly GlobeCalc _RhumbLine = new GlobeCalc(true);

        private readonly bool _Rhumb;

        private GlobeCalc(bool rhumb)
        {
            _Rhumb = rhumb;
        }

        public static GlobeCalc Instance(Curve curve)
        {
            // Any curve other than Rhumb and Loxodrome, Geodesic included, gets the great-circle
            // calculator.
            return curve == Curve.Rhumb || curve == Curve.Loxodrome ? _RhumbLine : _GreatCircle;
        }

        /// <summary>Course from a to b, in [0, 360).</summary>
        public Angle Course(GlobePoint a, GlobePoint b)
        {
            double f1 = a.Lat.InRad, f2 = b.Lat.InRad, dl = DeltaLon(a, b);
            Angle course = _Rhumb
                ? Angle.Rad(Math.Atan2(dl, Psi(f2) - Psi(f1)))
                : Angle.Rad(Math.Atan2(Math.Sin(dl) * Math.Cos(f2), Math.Cos(f1) * Math.Sin(f2) - Math.Sin(f1) * Math.Cos(f2) * Math.Cos(dl)));
            // Atan2 gives (-180°, 180°]; To360 turns a westward -90° into 270°.
            course.To360();
            return course;
        }

        public Distance Length(GlobePoint a, GlobePoint b)
        {
            double f1 = a.Lat.InRad, f2 = b.Lat.InRad, dl = DeltaLon(a, b), df = f2 - f1;
            if (_Rhumb)
            {
                double q = Stretch(f1, df, Psi(f2) - Psi(f1));
                return Distance.Meters(Math.Sqrt(df * df + q * q * dl * dl) * EarthRadius);
            }
            double h = Math.Pow(Math.Sin(df / 2), 2) + Math.Cos(f1) * Math.Cos(f2) * Math.Pow(Math.Sin(dl / 2), 2);
            // Haversine formula; Min keeps rounding near antipodal points from pushing Asin past
            // 1.
            return Distance.Meters(2 * EarthRadius * Math.Asin(Math.Min(1.0, Math.Sqrt(h))));
        }

        /// <summary>The point reached from a after the given length on the given course.</summary>
        public GlobePoint Move(GlobePoint a, Angle course, Distance length)
        {
            double f1 = a.Lat.InRad, d = length.InMeters / EarthRadius, t = course.InRad;
            double f2, dl;
            if (_Rhumb)
            {
                double df = d * Math.Cos(t);
                f2 = f1 + df;
                // Stretch supplies the cosine of latitude on an east-west leg: due east at
                // latitude 60°, a 1° step in d moves 2° in longitude.
                dl = d * Math.Sin(t) / Stretch(f1, df, Psi(f2) - Psi(f1));
            }
            else
            {
                f2 = Math.Asin(Math.Sin(f1) * Math.Cos(d) + Math.Cos(f1) * Math.Sin(d) * Math.Cos(t));
                dl = Math.Atan2(Math.Sin(t) * Math.Sin(d) * Math.Cos(f1), Math.Cos(d) - Math.Sin(f1) * Math.Sin(f2));
            }
            Angle lon = a.Lon + Angle.Rad(dl);
            // Longitude is folded into (-180°, 180°]; latitude is left as computed.
            lon.To180();
            return new GlobePoint(Angle.Rad(f2), lon);
        }

        private static double DeltaLon(GlobePoint a, GlobePoint b)
        {
            Angle dl = b.Lon - a.Lon;
            // From 170° to -170° the raw difference -340° becomes 20°, the short way east.
            dl.To180();
            return dl.InRad;
        }

        private static double Psi(double lat)
        {
            return Math.Log(Math.Tan(Math.PI / 4 + lat / 2));
        }

        private static double Stretch(double lat, double dLat, double dPsi)
        {
            // On an east-west leg dPsi is near 0, so the limit cos(lat) stands in for the ratio.
            return Math.Abs(dPsi) > 1e-12 ? dLat / dPsi : Math.Cos(lat);
        }
    }
}
