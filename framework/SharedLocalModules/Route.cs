/*
 * Holds one route's points in sailing order and measures distances along them. RouteHandler
 * creates routes through the internal constructor and edits the Points list directly, raising its
 * own change events; Route itself raises none. Lookups by index or ID return null (or -1 for
 * Index) rather than throwing, and distances are summed leg by leg with the globe calculator that
 * Curve selects.
 */
using System;
using System.Collections.Generic;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>
    /// An ordered list of route points; its legs are rhumb lines.
    /// </summary>
    public class Route
    {
        /// <summary>
        /// RouteHandler mutates this list in place for insert, remove, swap, reverse and the full
        /// replacement at the end of an edit.
        /// </summary>
        internal readonly List<RoutePoint> Points = new List<RoutePoint>();

        internal Route(RouteHandler handler, string name, RouteType routeType)
        {
            _Handler = handler;
            _ID = Guid.NewGuid();
            Name = name;
            _RouteType = routeType;
            Display = true;
        }

        private readonly RouteHandler _Handler;
        internal RouteHandler Handler
        {
            get { return _Handler; }
        }

        private readonly Guid _ID;
        public Guid ID
        {
            get { return _ID; }
        }

        private string _Name;
        public string Name
        {
            get { return _Name; }
            internal set { _Name = value; }
        }

        private readonly RouteType _RouteType;
        public RouteType RouteType
        {
            get { return _RouteType; }
        }

        public int Count { get { return Points.Count; } }
        public Curve Curve { get { return Curve.Rhumb; } }

        private bool _Display;
        public bool Display
        {
            get { return _Display; }
            internal set { _Display = value; }
        }

        public bool IsTemporary { get { return RouteType == RouteType.Temporary; } }

        public RoutePoint Point(int index)
        {
            return index >= 0 && index < Points.Count ? Points[index] : null;
        }

        public RoutePoint Point(Guid routePointID)
        {
            return Points.Find(delegate(RoutePoint p) { return p.ID == routePointID; });
        }

        public int Index(Guid routePointID)
        {
            return Points.FindIndex(delegate(RoutePoint p) { return p.ID == routePointID; });
        }

        /// <summary>
        /// Starts at the first point and sums the legs from index 1 on: for points A, B, C this is
        /// A to B plus B to C, and a single point gives zero.
        /// </summary>
        public Distance TotalDistance()
        {
            return Count == 0 ? Distance.Zero : PartialDistance(Points[0].Position, 1);
        }

        /// <summary>
        /// Distance from a position to the route point at index, then along the route to its end.
        /// </summary>
        public Distance PartialDistance(GlobePoint from, int index)
        {
            IGlobeCalc calc = GlobeCalc.Instance(Curve);
            Distance total = Distance.Zero;
            // A negative index is treated as 0, and an index at or past Count skips the loop, so
            // the result is Distance.Zero.
            for (int i = Math.Max(index, 0); i < Points.Count; i++)
            {
                total = total + calc.Length(from, Points[i].Position);
                from = Points[i].Position;
            }
            return total;
        }
    }
}
