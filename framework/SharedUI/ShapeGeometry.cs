using System;
using System.Drawing;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.SharedUI
{
    /// <summary>
    /// Screen geometry of the shapes: hit tolerances, distances in pixels, and screen points around a position
    /// reached along a course (in metres or pixels) and across it (in pixels, to its right).
    /// </summary>
    internal class ShapeGeometry
    {
        public const int PointTolerance = 6;
        public const int LineTolerance = 4;

        private static readonly GlobeCalc _Calc = GlobeCalc.Instance(Curve.Rhumb);

        private readonly IGlobeContext _G;
        private readonly GlobePoint _Position;
        private readonly double _MetersPer100Pixels;

        public ShapeGeometry(IGlobeContext g, GlobePoint pos)
        {
            _G = g;
            _Position = pos;
            Origin = g.ToDev(pos);
            _MetersPer100Pixels = _Calc.Length(pos, g.ToGlobe(new Point(Origin.X, Origin.Y + 100))).InMeters;
        }

        public Point Origin { get; }

        public double PixelsPerMeter
        {
            get { return 100 / _MetersPer100Pixels; }
        }

        public Point At(Angle course, double meters, double acrossPixels)
        {
            Point ahead = _G.ToDev(_Calc.Move(_Position, course, Distance.Meters(_MetersPer100Pixels)));
            double ux = (ahead.X - Origin.X) / 100.0;
            double uy = (ahead.Y - Origin.Y) / 100.0;
            double along = meters * PixelsPerMeter;
            return new Point(Origin.X + (int)Math.Round(ux * along - uy * acrossPixels), Origin.Y + (int)Math.Round(uy * along + ux * acrossPixels));
        }

        public Point AtPixels(Angle course, double alongPixels, double acrossPixels)
        {
            return At(course, alongPixels / PixelsPerMeter, acrossPixels);
        }

        public static bool Near(Point a, Point b, int tolerance)
        {
            return Math.Abs(a.X - b.X) <= tolerance && Math.Abs(a.Y - b.Y) <= tolerance;
        }

        public static double DistanceToSegment(Point p, Point a, Point b)
        {
            double dx = b.X - a.X;
            double dy = b.Y - a.Y;
            double len2 = dx * dx + dy * dy;
            double t = len2 == 0 ? 0 : Math.Max(0, Math.Min(1, ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / len2));
            double ex = a.X + t * dx - p.X;
            double ey = a.Y + t * dy - p.Y;
            return Math.Sqrt(ex * ex + ey * ey);
        }
    }
}
