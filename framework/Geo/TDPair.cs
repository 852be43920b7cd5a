using System;
using Torrimex.Toolkit.AbstractNavClasses;

namespace Torrimex.Obdatra.Geo
{
    public struct TDPair
    {
        public TDPair(double tda, double tdb) { }
        public TDPair(short gri, GlobePoint position, string tds) { }
        public double TDa { get; }
        public double TDb { get; }
        public bool IsNull { get; }
        public Position ToPosition(short gri, GlobePoint reference) { throw new NotImplementedException(); }
    }
}
