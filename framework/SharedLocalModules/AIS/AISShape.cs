using System.Drawing;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedUI;

namespace Torrimex.Obdatra.SharedLocalModules.AIS
{
    /// <summary>
    /// An AIS ship: a triangle at its position pointing along its course, its earlier positions as dots,
    /// ringed while it is the selected AIS source. It is hit where the AIS handler finds it.
    /// </summary>
    public class AISShape : ShapeBase
    {
        private const int Radius = 8;

        public AISShape(AISRemoteShipInfo ship)
        {
            _Ship = ship;
        }

        private readonly AISRemoteShipInfo _Ship;
        public AISRemoteShipInfo Ship
        {
            get { return _Ship; }
        }

        public override bool Contains(IGlobeContext g, GlobePoint pos)
        {
            return SharedModuleManager.AISHandler.Find(g, pos) == Ship;
        }

        public override void Draw(IGlobeContext g)
        {
            if (Ship.Position == null)
            {
                return;
            }
            SharedShapeResources resources = SharedShapeResources.Instance;
            foreach (GlobePoint earlier in Ship.History)
            {
                Point h = g.ToDev(earlier);
                g.Graphics.FillRectangle(resources.AISBrush, h.X - 1, h.Y - 1, 3, 3);
            }
            ShapeGeometry s = new ShapeGeometry(g, Ship.Position.Value, Ship.Course);
            Point[] triangle = { s.AtPixels(Radius + 2, 0), s.AtPixels(-Radius, Radius - 2), s.AtPixels(-Radius, 2 - Radius) };
            g.Graphics.DrawPolygon(resources.AISPen, triangle);
            if (SharedModuleManager.AISHandler.SelectedAISSourceKey == Ship.ID)
            {
                g.Graphics.DrawEllipse(resources.AISPen, s.Origin.X - 2 * Radius, s.Origin.Y - 2 * Radius, 4 * Radius, 4 * Radius);
            }
        }
    }
}
