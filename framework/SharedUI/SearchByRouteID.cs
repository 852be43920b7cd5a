/*
 * A layer search that matches only the route shape with the given ID; the `as` cast makes route
 * points and every other kind of shape fail.
 */
using System;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.SharedUI
{
    public class SearchByRouteID : Layer.ISearch
    {
        private readonly Guid _ID;

        public SearchByRouteID(Guid id)
        {
            _ID = id;
        }

        public bool Match(IShape shape)
        {
            RouteShape route = shape as RouteShape;
            return route != null && route.ID == _ID;
        }
    }
}
