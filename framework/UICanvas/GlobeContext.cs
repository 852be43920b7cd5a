/*
 * Converts between globe points and device pixels for one canvas and hands out the canvas's shared
 * pens and brushes. Both conversions read the canvas's Center, MapScale, Azimuth and ClientSize on
 * every call, so they follow view changes without notice; ToGlobe inverts ToDev apart from
 * rounding and clamping. Begin and End bracket each paint, setting the Graphics and the
 * ChartWidget pen and brush, and Save and Restore keep and bring back the pen and brush pair.
 */
using System;
using System.Drawing;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.UICanvas
{
    /// <summary>
    /// Drawing context of a canvas: spherical Mercator at the canvas's centre, map scale (true at the
    /// centre's latitude, 96 dpi) and azimuth (the direction shown up); Graphics only while painting.
    /// </summary>
    public class GlobeContext : IGlobeContext
    {
        private const double EarthRadius = 6378137.0;
        /// <summary>
        /// Metres per screen pixel at 96 dpi: 0.0254 m per inch divided by 96 is about 0.000265 m.
        /// </summary>
        internal const double MetersPerPixel = 0.0254 / 96.0;
        /// <summary>
        /// Latitudes are clamped to ±85° before the Mercator math, where tan would grow without
        /// bound near the poles.
        /// </summary>
        private const double MaxLat = 85.0;
        /// <summary>
        /// Device coordinates are clamped to ±1e7 so that far-off points still fit in an int.
        /// </summary>
        private const double MaxDev = 1e7;

        private readonly Canvas _Canvas;

        internal GlobeContext(Canvas canvas)
        {
            _Canvas = canvas;
        }

        private Graphics _Graphics;
        public Graphics Graphics
        {
            get { return _Graphics; }
            private set { _Graphics = value; }
        }
        public System.Drawing.Font Font { get { return _Canvas.Font; } }
        private System.Drawing.Pen _Pen;
        public System.Drawing.Pen Pen
        {
            get { return _Pen; }
            set { _Pen = value; }
        }

        private System.Drawing.Brush _Brush;
        public System.Drawing.Brush Brush
        {
            get { return _Brush; }
            set { _Brush = value; }
        }

        internal void Begin(Graphics graphics)
        {
            Graphics = graphics;
            Pen = _Canvas.PenSet[Colors.ChartWidget];
            Brush = _Canvas.BrushSet[Colors.ChartWidget];
        }

        internal void End()
        {
            Graphics = null;
        }

        public System.Drawing.Brush GetSharedBrush(int index)
        {
            return _Canvas.BrushSet[index];
        }

        public System.Drawing.Pen GetSharedPen(int index)
        {
            return _Canvas.PenSet[index];
        }

        public IGraphicsSettings Save()
        {
            return new Settings { Pen = Pen, Brush = Brush };
        }

        public void Restore(IGraphicsSettings settings)
        {
            Settings s = (Settings)settings;
            Pen = s.Pen;
            Brush = s.Brush;
        }

        public Point ToDev(GlobePoint p)
        {
            GlobePoint c = _Canvas.Center;
            double k = UnitsPerPixel(c);
            double dLon = p.LonDeg - c.LonDeg;
            // Wraps the longitude difference into [-180, 180). For example, 170 − (−170) = 340
            // becomes −20, so points across the antimeridian land beside the centre.
            dLon -= 360.0 * Math.Floor((dLon + 180.0) / 360.0);
            double east = EarthRadius * dLon * Math.PI / 180.0 / k;
            double north = (MercatorY(p.LatDeg) - MercatorY(c.LatDeg)) / k;
            double a = _Canvas.Azimuth.InRad;
            // Rotates east and north by the azimuth into screen right and up; screen y grows
            // downward, hence the minus for up in the returned point.
            double right = east * Math.Cos(a) - north * Math.Sin(a);
            double up = east * Math.Sin(a) + north * Math.Cos(a);
            Size size = _Canvas.ClientSize;
            return new Point(Clamp(size.Width / 2.0 + right), Clamp(size.Height / 2.0 - up));
        }

        public GlobePoint ToGlobe(Point p)
        {
            GlobePoint c = _Canvas.Center;
            double k = UnitsPerPixel(c);
            Size size = _Canvas.ClientSize;
            double right = p.X - size.Width / 2.0;
            double up = size.Height / 2.0 - p.Y;
            double a = _Canvas.Azimuth.InRad;
            double east = (right * Math.Cos(a) + up * Math.Sin(a)) * k;
            double north = (up * Math.Cos(a) - right * Math.Sin(a)) * k;
            // Inverse Mercator: lat = 2·atan(exp(y/R)) − 90°, where y is the centre's Mercator y
            // plus the offset north.
            double lat = (2.0 * Math.Atan(Math.Exp((MercatorY(c.LatDeg) + north) / EarthRadius)) - Math.PI / 2.0) * 180.0 / Math.PI;
            double lon = c.LonDeg + east / EarthRadius * 180.0 / Math.PI;
            lon -= 360.0 * Math.Floor((lon + 180.0) / 360.0);
            return new GlobePoint(Angle.Deg(lat), Angle.Deg(lon));
        }

        /// <summary>
        /// Mercator units per screen pixel: the scale is true at the centre's latitude.
        /// </summary>
        private double UnitsPerPixel(GlobePoint center)
        {
            double lat = Math.Max(-MaxLat, Math.Min(MaxLat, center.LatDeg)) * Math.PI / 180.0;
            // Example: at 1:50000 on the equator one pixel is 50000 × 0.000265 ≈ 13.2 m. At 60°
            // latitude cos is 0.5, which doubles this to ≈ 26.5 Mercator units, matching the
            // stretch Mercator applies there.
            return _Canvas.MapScale * MetersPerPixel / Math.Cos(lat);
        }

        private static double MercatorY(double latDeg)
        {
            double lat = Math.Max(-MaxLat, Math.Min(MaxLat, latDeg)) * Math.PI / 180.0;
            return EarthRadius * Math.Log(Math.Tan(Math.PI / 4.0 + lat / 2.0));
        }

        private static int Clamp(double v)
        {
            return (int)Math.Round(Math.Max(-MaxDev, Math.Min(MaxDev, v)));
        }

        private class Settings : IGraphicsSettings
        {
            public System.Drawing.Pen Pen;
            public System.Drawing.Brush Brush;
        }
    }
}
