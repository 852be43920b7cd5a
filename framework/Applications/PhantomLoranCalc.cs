using System;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.Applications
{
    public static class PhantomLoranCalc
    {
        public static int GRI(short griIndex) { throw new NotImplementedException(); }
        public static void TDs(short griIndex, Angle lat, Angle lon, out double tda, out double tdb, string tds, bool flag) { throw new NotImplementedException(); }
    }
}
