using System;
using System.Drawing;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;

namespace Torrimex.Obdatra.SharedUI
{
    /// <summary>
    /// A point of a RouteShape. A point made on the chart has no RoutePointID (Guid.Empty) until the route is saved;
    /// WaypointID links it to a waypoint.
    /// </summary>
    public class RoutePointShape : ShapeBase, IPosition
    {
        private const int Radius = 4;

        public RoutePointShape(RouteShape route, GlobePoint pos)
        {
            _RouteShape = route;
            Position = pos;
        }

        internal RoutePointShape(RouteShape route, RoutePoint point) : this(route, point.Position)
        {
            _RoutePointID = point.ID;
            WaypointID = point.WaypointID;
        }

        private readonly RouteShape _RouteShape;
        public RouteShape RouteShape
        {
            get { return _RouteShape; }
        }

        private readonly Guid _RoutePointID;
        public Guid RoutePointID
        {
            get { return _RoutePointID; }
        }

        private Guid _WaypointID;
        public Guid WaypointID
        {
            get { return _WaypointID; }
            set { _WaypointID = value; }
        }

        private bool _Selected;
        /// <summary>
        /// Selected while the route is edited on the chart.
        /// </summary>
        internal bool Selected
        {
            get { return _Selected; }
            set { _Selected = value; }
        }

        private GlobePoint _Position;
        public GlobePoint Position
        {
            get { return _Position; }
            private set { _Position = value; }
        }

        /// <summary>
        /// True while the route shape is edited locally (its position may differ from the cached route point).
        /// </summary>
        public bool LocalEditMode
        {
            get { return RouteShape.Editing; }
        }

        /// <summary>
        /// The cached route point (null for a point not saved yet or a route not cached).
        /// </summary>
        public RoutePoint RoutePoint()
        {
            Route route = RoutePointID == Guid.Empty ? null : RouteShape.Route();
            return route == null ? null : route.Point(RoutePointID);
        }

        public override bool Contains(IGlobeContext g, GlobePoint pos)
        {
            return ShapeGeometry.Near(g.ToDev(Position), g.ToDev(pos), ShapeGeometry.PointTolerance);
        }

        public override void Draw(IGlobeContext g)
        {
            int index = RouteShape.IndexOf(this);
            bool last = index == RouteShape.Count - 1;
            RouteResources resources = RouteResources.Instance(last && index > 0 ? DraggableHandleType.End : DraggableHandleType.Start);
            System.Drawing.Brush brush = index == 0 || last ? resources.HandleBrush : resources.PointBrush;
            Point p = g.ToDev(Position);
            g.Graphics.FillEllipse(brush, p.X - Radius, p.Y - Radius, 2 * Radius, 2 * Radius);
            if (Selected || (RoutePointID != Guid.Empty && SharedModuleManager.SelectionHandler.SelectedRoutePoint == RoutePointID))
            {
                g.Graphics.DrawEllipse(resources.SelectedPen, p.X - 2 * Radius, p.Y - 2 * Radius, 4 * Radius, 4 * Radius);
            }
        }

        public override void Move(GlobePoint pos)
        {
            Position = pos;
            RouteShape.SetChanged();
        }
    }
}
