/*
 * A layer search that matches the waypoint shape with the given ID; the `as` cast makes every
 * other kind of shape fail.
 */
using System;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.SharedUI
{
    public class SearchByUserObjectID : Layer.ISearch
    {
        private readonly Guid _ID;

        public SearchByUserObjectID(Guid id)
        {
            _ID = id;
        }

        public bool Match(IShape shape)
        {
            UserObjectShape userObject = shape as UserObjectShape;
            return userObject != null && userObject.ID == _ID;
        }
    }
}
