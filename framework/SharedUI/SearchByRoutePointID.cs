/*
 * A layer search that matches the route point shape whose RoutePointID equals the given ID; the
 * route shapes that hold such points never match.
 */
using System;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.SharedUI
{
    public class SearchByRoutePointID : Layer.ISearch
    {
        private readonly Guid _ID;

        public SearchByRoutePointID(Guid id)
        {
            _ID = id;
        }

        public bool Match(IShape shape)
        {
            RoutePointShape point = shape as RoutePointShape;
            return point != null && point.RoutePointID == _ID;
        }
    }
}
