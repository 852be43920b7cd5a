using System;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.SharedUI
{
    public class SearchByRoutePointID : global::Torrimex.Obdatra.UICanvas.Layer.ISearch
    {
        public SearchByRoutePointID(Guid id) { }
        public bool Match(IShape shape) { throw new NotImplementedException(); }
    }
}
