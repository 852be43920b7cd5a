using System;
using System.Collections.Generic;
using System.Drawing;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.SharedUI
{
    /// <summary>
    /// The legs of a route; its points are RoutePointShapes, which live in the same layer as the route shape.
    /// Between BeginEdit and EndEdit the points are moved locally (LocalEditMode); EndEdit saves the moved
    /// points of a cached route to the route handler.
    /// </summary>
    public class RouteShape : ShapeBase
    {
        private readonly List<RoutePointShape> _Points = new List<RoutePointShape>();

        public RouteShape(Route route)
        {
            _ID = route.ID;
            for (int i = 0; i < route.Count; i++)
            {
                _Points.Add(new RoutePointShape(this, route.Point(i)));
            }
        }

        private readonly Guid _ID;
        public Guid ID
        {
            get { return _ID; }
        }

        public int Count
        {
            get { return _Points.Count; }
        }

        public IShape this[int index]
        {
            get { return _Points[index]; }
        }

        private bool _Editing;
        internal bool Editing
        {
            get { return _Editing; }
            private set { _Editing = value; }
        }

        private RoutePointShape _RubberBandStart;
        /// <summary>
        /// The route's rubber band: a leg drawn from this point to RubberBandEnd while a point is being placed (null: none).
        /// </summary>
        internal RoutePointShape RubberBandStart
        {
            get { return _RubberBandStart; }
            set { _RubberBandStart = value; }
        }

        private GlobePoint _RubberBandEnd;
        internal GlobePoint RubberBandEnd
        {
            get { return _RubberBandEnd; }
            set { _RubberBandEnd = value; }
        }

        /// <summary>
        /// The cached route (null when the route handler does not hold it).
        /// </summary>
        public Route Route()
        {
            return SharedModuleManager.RouteHandler.Route(ID);
        }

        public int IndexOf(RoutePointShape point)
        {
            return _Points.IndexOf(point);
        }

        public void BeginEdit()
        {
            Editing = true;
        }

        public void EndEdit()
        {
            Editing = false;
            if (Route() == null)
            {
                return;
            }
            foreach (RoutePointShape point in _Points)
            {
                RoutePoint cached = point.RoutePoint();
                if (cached != null && !cached.Position.ExactlyEquals(point.Position))
                {
                    SharedModuleManager.RouteHandler.MoveRoutePoint(ID, point.RoutePointID, point.Position);
                }
            }
        }

        /// <summary>
        /// The points changed: nothing to note, finishing the edit saves them all.
        /// </summary>
        public void SetChanged()
        {
        }

        public void Insert(int index, RoutePointShape point)
        {
            _Points.Insert(index, point);
        }

        public void Append(RoutePointShape point)
        {
            Insert(_Points.Count, point);
        }

        public void Remove(RoutePointShape point)
        {
            _Points.Remove(point);
        }

        /// <summary>
        /// On a leg, away from the points (those are hit by their own shapes).
        /// </summary>
        public override bool Contains(IGlobeContext g, GlobePoint pos)
        {
            return NearestLeg(g, g.ToDev(pos), ShapeGeometry.LineTolerance) >= 0;
        }

        /// <summary>
        /// The index of the leg (from point i to point i + 1) nearest to the screen point within the tolerance,
        /// not counting the ends of the legs, or -1.
        /// </summary>
        internal int NearestLeg(IGlobeContext g, Point p, double tolerance)
        {
            int nearest = -1;
            for (int i = 0; i + 1 < _Points.Count; i++)
            {
                Point a = g.ToDev(_Points[i].Position);
                Point b = g.ToDev(_Points[i + 1].Position);
                double d = ShapeGeometry.DistanceToSegment(p, a, b);
                if (d <= tolerance && !ShapeGeometry.Near(p, a, ShapeGeometry.PointTolerance) && !ShapeGeometry.Near(p, b, ShapeGeometry.PointTolerance))
                {
                    nearest = i;
                    tolerance = d;
                }
            }
            return nearest;
        }

        public override void Draw(IGlobeContext g)
        {
            RouteResources resources = RouteResources.Instance(DraggableHandleType.Start);
            if (_Points.Count > 1)
            {
                Point[] legs = new Point[_Points.Count];
                for (int i = 0; i < legs.Length; i++)
                {
                    legs[i] = g.ToDev(_Points[i].Position);
                }
                g.Graphics.DrawLines(LegPen(resources), legs);
            }
            if (RubberBandStart != null)
            {
                g.Graphics.DrawLine(resources.RubberBandPen, g.ToDev(RubberBandStart.Position), g.ToDev(RubberBandEnd));
            }
        }

        private System.Drawing.Pen LegPen(RouteResources resources)
        {
            if (SharedModuleManager.SelectionHandler.Edited == ID)
            {
                return resources.EditPen;
            }
            if (SharedModuleManager.SelectionHandler.SelectedRoute == ID)
            {
                return resources.SelectedPen;
            }
            return SharedModuleManager.VoyageHandler.CurrentRouteID == ID ? resources.ActivePen : resources.RoutePen;
        }
    }
}
