using System;

namespace Torrimex.Obdatra.Geo
{
    public class KiteDart : global::Torrimex.Obdatra.Geo.GlobeArea
    {
        public KiteDart(GlobePoint pos, Angle course, Distance length) { }
        public Angle HalfWidth { get; set; }
    }
}
