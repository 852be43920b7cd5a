/*
 * Draws the own vessel as an outline: a 5-pixel ring around its position and a heading line from
 * the ring's edge out to 40 pixels, drawn over the predictor when the vessel has a ground vector.
 * Position, heading and ground vector are read from the shared VoyageHandler on every draw. The
 * hit test borrows BoatSymbol's radius.
 */
using System.Drawing;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.SharedUI
{
    /// <summary>
    /// The own vessel as a ring with a heading line, with the predictor.
    /// </summary>
    public class BoatLines : ShapeBase
    {
        private const int Ring = 5;
        private const int HeadingLine = 40;

        private readonly PredictorSymbol _Predictor;

        public BoatLines(Canvas canvas, PredictorSymbol predictor)
        {
            _Predictor = predictor;
        }

        public override bool Contains(IGlobeContext g, GlobePoint pos)
        {
            // Hit area is BoatSymbol's 12-pixel radius, much larger than the 5-pixel ring, so this
            // outline picks like the filled hull.
            return ShapeGeometry.Near(g.ToDev(SharedModuleManager.VoyageHandler.Position), g.ToDev(pos), BoatSymbol.Radius);
        }

        public override void Draw(IGlobeContext g)
        {
            VoyageHandler voyage = SharedModuleManager.VoyageHandler;
            GlobePoint pos = voyage.Position;
            if (voyage.HasGroundVector())
            {
                // Predictor first, so the ring and heading line paint over it.
                _Predictor.DrawSymbol(g, pos, voyage.Ground);
            }
            ShapeGeometry s = new ShapeGeometry(g, pos, BoatSymbol.BoatHeading(voyage));
            System.Drawing.Pen pen = SharedShapeResources.Instance.VesselPen;
            g.Graphics.DrawEllipse(pen, s.Origin.X - Ring, s.Origin.Y - Ring, 2 * Ring, 2 * Ring);
            // The line starts at the ring's edge (Ring ahead), not at the centre, so it does not
            // cross the ring.
            g.Graphics.DrawLine(pen, s.AtPixels(Ring, 0), s.AtPixels(HeadingLine, 0));
        }
    }
}
