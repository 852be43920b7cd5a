using System;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.SharedUI
{
    public class SearchByRouteID : global::Torrimex.Obdatra.UICanvas.Layer.ISearch
    {
        public SearchByRouteID(Guid id) { }
        public bool Match(IShape shape) { throw new NotImplementedException(); }
    }
}
