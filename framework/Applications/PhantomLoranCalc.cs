/*
 * Computes Loran-C time differences for a position from a fixed table of three chains. TDs picks a
 * chain by index and, for each of two secondaries, has TD take the great-circle distance from the
 * position to the secondary minus the distance to the master. TD converts that difference to
 * microseconds at the propagation speed and can add the secondary's emission delay. The station
 * sites are built once, when the type loads, from degrees, minutes and seconds through Site, and
 * each one is taken as north latitude and west longitude. Find looks up a secondary's letter
 * without regard to case.
 */
using System;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.Applications
{
    /// <summary>
    /// Loran-C time differences computed from positions ("phantom" Loran: no receiver), over
    /// great-circle distances at the Loran propagation speed.
    /// </summary>
    public static class PhantomLoranCalc
    {
        /// <summary>Metres per microsecond.</summary>
        private const double PropagationSpeed = 299.69;

        /// <summary>
        /// A secondary station: its letter, its site and its emission delay in microseconds, which
        /// TD adds to the time difference.
        /// </summary>
        private class Station
        {
            public char Letter;
            public GlobePoint Site;
            public double EmissionDelay;
        }

        /// <summary>
        /// One chain: its GRI number, its master site and its secondaries in table order (W, X, Y
        /// and, for two chains, Z).
        /// </summary>
        private class Chain
        {
            public int Gri;
            public GlobePoint Master;
            public Station[] Secondaries;
        }

        /// <summary>
        /// Static initializers run in text order, so these sites must stay above _Chains; if they
        /// were moved below it, the chains would capture unset values.
        /// </summary>
        private static readonly GlobePoint Seneca = Site(42, 42, 50.716, 76, 49, 33.308);
        private static readonly GlobePoint Caribou = Site(46, 48, 27.305, 67, 55, 37.159);
        private static readonly GlobePoint Nantucket = Site(41, 15, 12.046, 69, 58, 38.536);
        private static readonly GlobePoint CarolinaBeach = Site(34, 3, 46.208, 77, 54, 46.730);
        private static readonly GlobePoint Dana = Site(39, 51, 7.658, 87, 29, 12.186);
        private static readonly GlobePoint Malone = Site(30, 59, 38.870, 85, 10, 8.751);
        private static readonly GlobePoint Grangeville = Site(30, 43, 33.149, 90, 49, 43.046);
        private static readonly GlobePoint Raymondville = Site(26, 31, 55.141, 97, 49, 59.539);
        private static readonly GlobePoint Jupiter = Site(27, 1, 58.528, 80, 6, 52.876);
        private static readonly GlobePoint Fallon = Site(39, 33, 6.740, 118, 49, 56.346);
        private static readonly GlobePoint George = Site(47, 3, 48.096, 119, 44, 38.976);
        private static readonly GlobePoint Middletown = Site(38, 46, 57.110, 122, 29, 44.527);
        private static readonly GlobePoint Searchlight = Site(35, 19, 18.305, 114, 48, 16.881);

        /// <summary>The chains by GRI index: Northeast US, Southeast US, US West Coast.</summary>
        private static readonly Chain[] _Chains =
        {
            new Chain { Gri = 9960, Master = Seneca, Secondaries = new[]
            {
                Secondary('W', Caribou, 13797.20), Secondary('X', Nantucket, 26969.93),
                Secondary('Y', CarolinaBeach, 42221.65), Secondary('Z', Dana, 57162.06)
            } },
            new Chain { Gri = 7980, Master = Malone, Secondaries = new[]
            {
                Secondary('W', Grangeville, 12809.54), Secondary('X', Raymondville, 27443.38),
                Secondary('Y', Jupiter, 45201.88), Secondary('Z', CarolinaBeach, 61542.72)
            } },
            new Chain { Gri = 9940, Master = Fallon, Secondaries = new[]
            {
                Secondary('W', George, 13796.90), Secondary('X', Middletown, 28094.50),
                Secondary('Y', Searchlight, 41967.30)
            } }
        };

        /// <summary>
        /// Returns the GRI number of the chain at that index (0 to 2), e.g. 1 gives 7980; any other
        /// index throws IndexOutOfRangeException.
        /// </summary>
        public static int GRI(short griIndex)
        {
            return _Chains[griIndex].Gri;
        }

        /// <summary>
        /// The time differences (µs) at a position between the master and the two secondaries
        /// named by tds (e.g. "XY"; null or empty: the chain's first two), with the secondaries'
        /// emission delays when withEmissionDelay (as a receiver shows them).
        /// </summary>
        public static void TDs(short griIndex, Angle lat, Angle lon, out double tda, out double tdb, string tds, bool withEmissionDelay)
        {
            Chain chain = _Chains[griIndex];
            GlobePoint pos = new GlobePoint(lat, lon);
            // A non-empty tds needs two letters, because tds[1] is read below; a single letter
            // throws IndexOutOfRangeException.
            bool named = !string.IsNullOrEmpty(tds);
            // Without tds the chain's first two secondaries, W and X, are used.
            tda = TD(chain, named ? Find(chain, tds[0]) : chain.Secondaries[0], pos, withEmissionDelay);
            tdb = TD(chain, named ? Find(chain, tds[1]) : chain.Secondaries[1], pos, withEmissionDelay);
        }

        private static double TD(Chain chain, Station secondary, GlobePoint pos, bool withEmissionDelay)
        {
            IGlobeCalc calc = GlobeCalc.Instance(Curve.GreatCircle);
            // This is positive when the position lies nearer the master than the secondary.
            double meters = calc.Length(secondary.Site, pos).InMeters - calc.Length(chain.Master, pos).InMeters;
            // E.g. 30000 m nearer the master than Caribou gives 30000 / 299.69 ≈ 100.10 µs, or
            // 13897.30 µs with Caribou's delay of 13797.20 added.
            return (withEmissionDelay ? secondary.EmissionDelay : 0) + meters / PropagationSpeed;
        }

        private static Station Find(Chain chain, char letter)
        {
            // The letter is upper-cased, so 'x' finds X, because the table's letters are
            // upper-case.
            Station station = Array.Find(chain.Secondaries, delegate(Station s) { return s.Letter == char.ToUpperInvariant(letter); });
            if (station == null)
            {
                // E.g. 'Z' in chain 9940, which has only W, X and Y, ends up here.
                throw new ArgumentException("No secondary " + letter + " in GRI " + chain.Gri);
            }
            return station;
        }

        private static Station Secondary(char letter, GlobePoint site, double emissionDelay)
        {
            return new Station { Letter = letter, Site = site, EmissionDelay = emissionDelay };
        }

        /// <summary>A site in the northern and western hemispheres, in degrees, minutes, seconds.</summary>
        private static GlobePoint Site(int latDeg, int latMin, double latSec, int lonDeg, int lonMin, double lonSec)
        {
            // Dividing by 60.0 and 3600.0 avoids integer division; e.g. 42°42'50.716" gives 42 +
            // 0.7 + 0.0140878 ≈ 42.714088°. The longitude is negated because it is west.
            return new GlobePoint(Angle.Deg(latDeg + latMin / 60.0 + latSec / 3600.0), Angle.Deg(-(lonDeg + lonMin / 60.0 + lonSec / 3600.0)));
        }
    }
}
