/*
 * A pair of Loran time differences, either given directly or computed from a position by
 * PhantomLoranCalc.TDs for a chain and secondaries. ToPosition runs the other way, searching for
 * the position whose computed pair matches this one. default(TDPair) is IsNull, as both values are
 * 0.
 */
using System;
using Torrimex.Obdatra.Applications;
using Torrimex.Obdatra.SetupProperties;
using Torrimex.Toolkit.AbstractNavClasses;

namespace Torrimex.Obdatra.Geo
{
    /// <summary>Loran-C time differences (µs) of two secondaries of a chain.</summary>
    public struct TDPair
    {
        private readonly double _TDa;
        private readonly double _TDb;
        private readonly string _Tds;

        public TDPair(double tda, double tdb)
        {
            _TDa = tda;
            _TDb = tdb;
            // No secondaries are kept, so ToPosition falls back to the configured NavigationTDs.
            _Tds = null;
        }

        public TDPair(short gri, GlobePoint position, string tds)
        {
            PhantomLoranCalc.TDs(gri, position.Lat, position.Lon, out _TDa, out _TDb, tds, true);
            _Tds = tds;
        }

        public double TDa { get { return _TDa; } }

        public double TDb { get { return _TDb; } }

        public bool IsNull { get { return _TDa == 0 && _TDb == 0; } }

        /// <summary>
        /// The position with these TDs nearest the reference, found by Newton iteration from it
        /// (secondaries: those the pair was made with, else the configured ones).
        /// </summary>
        public Position ToPosition(short gri, GlobePoint reference)
        {
            string tds = _Tds != null ? _Tds : GlobalProperties.Instance.NavigationTDs;
            const double Step = 1e-4;
            double lat = reference.LatDeg, lon = reference.LonDeg;
            Func<double, double, double[]> at = delegate(double la, double lo)
            {
                double a, b;
                PhantomLoranCalc.TDs(gri, Angle.Deg(la), Angle.Deg(lo), out a, out b, tds, true);
                return new[] { a, b };
            };
            // Newton's method on latitude and longitude in degrees, at most 100 steps, with the
            // Jacobian estimated by forward differences 1e-4° apart, so each step makes three TD
            // computations.
            for (int i = 0; i < 100; i++)
            {
                double[] td = at(lat, lon), tdLat = at(lat + Step, lon), tdLon = at(lat, lon + Step);
                double j11 = (tdLat[0] - td[0]) / Step, j12 = (tdLon[0] - td[0]) / Step;
                double j21 = (tdLat[1] - td[1]) / Step, j22 = (tdLon[1] - td[1]) / Step;
                double ea = _TDa - td[0], eb = _TDb - td[1], det = j11 * j22 - j12 * j21;
                // Cramer's rule solves J * (dLat, dLon) = (ea, eb).
                double dLat = (ea * j22 - eb * j12) / det, dLon = (j11 * eb - j21 * ea) / det;
                double size = Math.Abs(dLat) + Math.Abs(dLon);
                // Steps are capped at 1° of |dLat| + |dLon|: 3 and 1 scale by 0.25 to 0.75 and
                // 0.25.
                double scale = size > 1.0 ? 1.0 / size : 1.0;
                lat += dLat * scale;
                lon += dLon * scale;
                // The test uses the unscaled size, so it stops only once the full Newton step
                // falls below 1e-9°; after 100 steps the last estimate is returned as it stands.
                if (size < 1e-9)
                {
                    break;
                }
            }
            return new Position(new GlobePoint(Angle.Deg(lat), Angle.Deg(lon)));
        }
    }
}
