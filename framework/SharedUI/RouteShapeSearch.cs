/*
 * A layer search that matches every route shape, whatever its ID, and no other kind of shape.
 */
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.SharedUI
{
    public class RouteShapeSearch : Layer.ISearch
    {
        public bool Match(IShape shape)
        {
            return shape is RouteShape;
        }
    }
}
