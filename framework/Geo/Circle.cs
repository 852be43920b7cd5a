using System;

namespace Torrimex.Obdatra.Geo
{
    public class Circle : global::Torrimex.Obdatra.Geo.GlobeArea
    {
        public Circle(GlobePoint center, Distance radius) { }
        public Distance Radius { get; }
    }
}
