/*
 * Draws a recorded track. On each call it converts the track's positions to screen points and
 * draws them as one polyline. When the track asks for its direction, it also fills small
 * arrowheads at intervals along the line. The hit test reuses the same screen line and reports a
 * hit within the line tolerance of any segment. Nothing is cached, so points added to the track
 * show on the next draw.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.SharedUI
{
    /// <summary>
    /// A recorded track as a line through its positions, with arrows along it when its direction is shown.
    /// </summary>
    public class TrackShape : ShapeBase
    {
        /// <summary>
        /// The spacing is measured in pixels of drawn line, and the size in pixels per arrowhead
        /// unit.
        /// </summary>
        private const int ArrowSpacing = 80;
        private const int ArrowSize = 6;

        private readonly TrackLocal _Track;

        public TrackShape(TrackLocal track)
        {
            _Track = track;
        }

        public override bool Contains(IGlobeContext g, GlobePoint pos)
        {
            Point p = g.ToDev(pos);
            // A track with fewer than two points has no segment, so it is never hit.
            Point[] line = Line(g);
            for (int i = 0; i + 1 < line.Length; i++)
            {
                if (ShapeGeometry.DistanceToSegment(p, line[i], line[i + 1]) <= ShapeGeometry.LineTolerance)
                {
                    return true;
                }
            }
            return false;
        }

        public override void Draw(IGlobeContext g)
        {
            Point[] line = Line(g);
            // Graphics.DrawLines needs at least two points, so an empty or single-point track
            // draws nothing.
            if (line.Length < 2)
            {
                return;
            }
            TrackResources resources = TrackResources.Instance;
            g.Graphics.DrawLines(resources.TrackPen, line);
            if (_Track.ShowDirection)
            {
                double travelled = 0;
                for (int i = 0; i + 1 < line.Length; i++)
                {
                    travelled += Math.Sqrt(Square(line[i + 1].X - line[i].X) + Square(line[i + 1].Y - line[i].Y));
                    // An arrow goes at the end of the segment where the running total reaches 80
                    // pixels, and then the total restarts at zero, so arrows are at least 80
                    // pixels apart. For example, with segments of 50, 50 and 50 pixels, the arrow
                    // goes at the end of the second segment (total 100); the 20 pixels past 80 are
                    // dropped and the third segment starts a new count.
                    if (travelled >= ArrowSpacing)
                    {
                        travelled = 0;
                        DrawArrow(g, resources.ArrowBrush, line[i], line[i + 1]);
                    }
                }
            }
        }

        private Point[] Line(IGlobeContext g)
        {
            IList<GlobePoint> points = _Track.Points;
            Point[] line = new Point[points.Count];
            for (int i = 0; i < line.Length; i++)
            {
                line[i] = g.ToDev(points[i]);
            }
            return line;
        }

        private static void DrawArrow(IGlobeContext g, System.Drawing.Brush brush, Point from, Point to)
        {
            double dx = to.X - from.X;
            double dy = to.Y - from.Y;
            // Repeated screen points give a zero-length segment, and returning here avoids
            // dividing by zero.
            double length = Math.Sqrt(dx * dx + dy * dy);
            if (length == 0)
            {
                return;
            }
            dx /= length;
            dy /= length;
            // A triangle with its tip at `to` and its base 2 * ArrowSize back along the segment,
            // ArrowSize to each side. For a segment pointing right (dx 1, dy 0), the base corners
            // are (to.X - 12, to.Y + 6) and (to.X - 12, to.Y - 6).
            g.Graphics.FillPolygon(brush, new[]
            {
                to,
                new Point((int)(to.X - ArrowSize * (2 * dx + dy)), (int)(to.Y - ArrowSize * (2 * dy - dx))),
                new Point((int)(to.X - ArrowSize * (2 * dx - dy)), (int)(to.Y - ArrowSize * (2 * dy + dx)))
            });
        }

        private static double Square(double x)
        {
            return x * x;
        }
    }
}
