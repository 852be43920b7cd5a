using System;
using System.Drawing;

namespace Torrimex.Obdatra.Geo
{
    /// <summary>An area on the globe bounded by a polygon of globe points.</summary>
    public abstract class GlobeArea
    {
        protected abstract GlobePoint[] Outline();

        /// <summary>Fills with g.Brush and outlines with g.Pen (either may be null).</summary>
        public void Draw(IGlobeContext g)
        {
            Point[] points = Array.ConvertAll(Outline(), g.ToDev);
            if (g.Brush != null)
            {
                g.Graphics.FillPolygon(g.Brush, points);
            }
            if (g.Pen != null)
            {
                g.Graphics.DrawPolygon(g.Pen, points);
            }
        }
    }
}
