using System;
using System.Drawing;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.SharedLocalModules
{
    public class Route
    {
        public Guid ID { get; }
        public string Name { get; }
        public int Count { get; }
        public Curve Curve { get; }
        public bool Display { get; }
        public bool IsTemporary { get; }
        public RoutePoint Point(int index) { throw new NotImplementedException(); }
        public RoutePoint Point(Guid routePointID) { throw new NotImplementedException(); }
        public int Index(Guid routePointID) { throw new NotImplementedException(); }
        public Distance TotalDistance() { throw new NotImplementedException(); }
        public Distance PartialDistance(GlobePoint from, int index) { throw new NotImplementedException(); }
    }
}
