/*
 * Sets up a local frame on screen around a position. The constructor finds how many metres 100
 * pixels cover straight down from the point, and which way on screen the course points; At then
 * turns metres along the course and pixels across it into a screen point. The static helpers are
 * the hit tests the shapes use: a square box for points and the distance to a segment for lines.
 */
using System;
using System.Drawing;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.SharedUI
{
    /// <summary>
    /// Screen geometry of the shapes: hit tolerances, distances in pixels, and screen points around a position
    /// reached along its course (in metres or pixels) and across it (in pixels, to its right).
    /// </summary>
    internal class ShapeGeometry
    {
        public const int PointTolerance = 6;
        public const int LineTolerance = 4;

        private static readonly GlobeCalc _Calc = GlobeCalc.Instance(Curve.Rhumb);

        private readonly double _MetersPer100Pixels;
        private readonly double _Ux;
        private readonly double _Uy;

        public ShapeGeometry(IGlobeContext g, GlobePoint pos, Angle course)
        {
            _Origin = g.ToDev(pos);
            // The scale comes from converting the point 100 pixels below Origin back to the globe
            // and taking its rhumb length, so it holds only near pos.
            _MetersPer100Pixels = _Calc.Length(pos, g.ToGlobe(new Point(Origin.X, Origin.Y + 100))).InMeters;
            Point ahead = g.ToDev(_Calc.Move(pos, course, Distance.Meters(_MetersPer100Pixels)));
            // (_Ux, _Uy) is the screen step for one pixel of travel along the course.
            _Ux = (ahead.X - Origin.X) / 100.0;
            _Uy = (ahead.Y - Origin.Y) / 100.0;
        }

        private readonly Point _Origin;
        public Point Origin
        {
            get { return _Origin; }
        }

        public double PixelsPerMeter
        {
            get { return 100 / _MetersPer100Pixels; }
        }

        public Point At(double meters, double acrossPixels)
        {
            double along = meters * PixelsPerMeter;
            // The across offset is turned a quarter turn from the course. For a course pointing
            // right on screen (Ux 1, Uy 0), At(m, 10) gives (Origin.X + along, Origin.Y + 10),
            // which is below the line; since screen Y grows downwards, that is to the right of the
            // course.
            return new Point(Origin.X + (int)Math.Round(_Ux * along - _Uy * acrossPixels), Origin.Y + (int)Math.Round(_Uy * along + _Ux * acrossPixels));
        }

        public Point AtPixels(double alongPixels, double acrossPixels)
        {
            return At(alongPixels / PixelsPerMeter, acrossPixels);
        }

        public static bool Near(Point a, Point b, int tolerance)
        {
            // A square box, not a circle: with tolerance 6, (0,0) and (6,6) count as near,
            // although they are about 8.5 pixels apart.
            return Math.Abs(a.X - b.X) <= tolerance && Math.Abs(a.Y - b.Y) <= tolerance;
        }

        public static double DistanceToSegment(Point p, Point a, Point b)
        {
            double dx = b.X - a.X;
            double dy = b.Y - a.Y;
            double len2 = dx * dx + dy * dy;
            // t is p's projection onto the segment, clamped to 0..1, so beyond an end the distance
            // is measured to that end, and a zero-length segment gives the distance to a. For
            // example, a (0,0), b (10,0) and p (15,3) clamp t to 1, giving sqrt(25 + 9), about
            // 5.83.
            double t = len2 == 0 ? 0 : Math.Max(0, Math.Min(1, ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / len2));
            double ex = a.X + t * dx - p.X;
            double ey = a.Y + t * dy - p.Y;
            return Math.Sqrt(ex * ex + ey * ey);
        }
    }
}
