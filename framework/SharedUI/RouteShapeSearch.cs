using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.SharedUI
{
    public class RouteShapeSearch : global::Torrimex.Obdatra.UICanvas.Layer.ISearch
    {
        public bool Match(IShape shape)
        {
            return shape is RouteShape;
        }
    }
}
