using System;

namespace Torrimex.Obdatra.Geo
{
    public class GlobeCalc : global::Torrimex.Obdatra.Geo.IGlobeCalc
    {
        public static GlobeCalc Instance(Curve curve) { throw new NotImplementedException(); }
        public Angle Course(GlobePoint a, GlobePoint b) { throw new NotImplementedException(); }
        public Distance Length(GlobePoint a, GlobePoint b) { throw new NotImplementedException(); }
    }
}
