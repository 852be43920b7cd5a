using System;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.SharedUI
{
    public class SearchByUserObjectID : global::Torrimex.Obdatra.UICanvas.Layer.ISearch
    {
        public SearchByUserObjectID(Guid id) { }
        public bool Match(IShape shape) { throw new NotImplementedException(); }
    }
}
