using System.Drawing;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.SharedUI
{
    /// <summary>
    /// The pan zones: a shaded strip in the middle third of each edge of the canvas;
    /// PanIH pans the chart towards the zone clicked.
    /// </summary>
    public class PanZone : ShapeBase
    {
        public const int Depth = 20;

        private readonly Canvas _Canvas;

        public PanZone(Canvas canvas, ZoomOptions options)
        {
            _Canvas = canvas;
        }

        /// <summary>
        /// The edge whose zone holds the screen point, or null.
        /// </summary>
        public CanvasArea? AreaAt(Point p)
        {
            Rectangle[] zones = Zones();
            for (int i = 0; i < zones.Length; i++)
            {
                if (zones[i].Contains(p))
                {
                    return (CanvasArea)i;
                }
            }
            return null;
        }

        /// <summary>
        /// The zones in the order of CanvasArea: up, down, left, right.
        /// </summary>
        private Rectangle[] Zones()
        {
            int w = _Canvas.Width;
            int h = _Canvas.Height;
            return new[]
            {
                new Rectangle(w / 3, 0, w / 3, Depth), new Rectangle(w / 3, h - Depth, w / 3, Depth),
                new Rectangle(0, h / 3, Depth, h / 3), new Rectangle(w - Depth, h / 3, Depth, h / 3)
            };
        }

        public override bool Contains(IGlobeContext g, GlobePoint pos)
        {
            return AreaAt(g.ToDev(pos)).HasValue;
        }

        public override void Draw(IGlobeContext g)
        {
            g.Graphics.FillRectangles(SharedShapeResources.Instance.PanZoneBrush, Zones());
        }
    }
}
