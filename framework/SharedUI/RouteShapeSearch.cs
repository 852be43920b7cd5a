using System;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.SharedUI
{
    public class RouteShapeSearch : global::Torrimex.Obdatra.UICanvas.Layer.ISearch
    {
        public RouteShapeSearch() { }
        public bool Match(IShape shape) { throw new NotImplementedException(); }
    }
}
