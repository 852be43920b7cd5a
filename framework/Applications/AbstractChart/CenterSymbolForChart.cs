/*
 * Draws a small cross through the device point of the chart canvas's centre, but only while the
 * canvas does not show the boat. It never reports a hit, has no label, and ignores moves and
 * removal, so it stays a passive marker on the layer that holds it.
 */
using System.Drawing;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.Applications.AbstractChart
{
    /// <summary>
    /// Small cross at the chart's centre while the chart does not follow the vessel.
    /// </summary>
    public class CenterSymbolForChart : IShape
    {
        /// <summary>
        /// Half the length of each arm in device pixels, so each line spans 2 × 4 = 8 pixels across
        /// the centre point.
        /// </summary>
        private const int Size = 4;
        private readonly ChartCanvas _Canvas;

        public CenterSymbolForChart(ChartCanvas canvas)
        {
            _Canvas = canvas;
        }

        /// <summary>
        /// Always false, so pointer hit tests pass over the cross.
        /// </summary>
        public bool Contains(IGlobeContext g, GlobePoint pos) { return false; }

        public void Draw(IGlobeContext g)
        {
            if (!_Canvas.ShowBoat)
            {
                Point c = g.ToDev(_Canvas.Center);
                System.Drawing.Pen pen = g.GetSharedPen(Colors.ChartWidget);
                g.Graphics.DrawLine(pen, c.X - Size, c.Y, c.X + Size, c.Y);
                g.Graphics.DrawLine(pen, c.X, c.Y - Size, c.X, c.Y + Size);
            }
        }

        public string Label
        {
            get { return null; }
            set { }
        }

        public void Move(GlobePoint pos) { }
        public void OnRemove() { }
    }
}
