/*
 * Draws the own vessel as a filled five-point hull at the VoyageHandler's position, rotated to
 * BoatHeading, over the predictor when there is a ground vector. BoatLines uses the same
 * BoatHeading and Radius, so both symbols point the same way and pick the same area.
 */
using System.Drawing;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.SharedUI
{
    /// <summary>
    /// The own vessel as a filled hull at its position, pointing along its heading (its course when it has no heading), with the predictor.
    /// </summary>
    public class BoatSymbol : ShapeBase
    {
        /// <summary>
        /// Hit radius in pixels; the hull reaches 14 ahead and 10 behind.
        /// </summary>
        public const int Radius = 12;

        private readonly PredictorSymbol _Predictor;

        public BoatSymbol(Canvas canvas, PredictorSymbol predictor)
        {
            _Predictor = predictor;
        }

        public override bool Contains(IGlobeContext g, GlobePoint pos)
        {
            return ShapeGeometry.Near(g.ToDev(SharedModuleManager.VoyageHandler.Position), g.ToDev(pos), Radius);
        }

        public override void Draw(IGlobeContext g)
        {
            VoyageHandler voyage = SharedModuleManager.VoyageHandler;
            GlobePoint pos = voyage.Position;
            if (voyage.HasGroundVector())
            {
                _Predictor.DrawSymbol(g, pos, voyage.Ground);
            }
            Angle heading = BoatHeading(voyage);
            ShapeGeometry s = new ShapeGeometry(g, pos, heading);
            // Pixel offsets along the heading and across it: bow 14 ahead, shoulders 3 ahead and 6
            // to each side, stern corners 10 behind and 5 to each side.
            Point[] hull =
            {
                s.AtPixels(14, 0), s.AtPixels(3, 6), s.AtPixels(-10, 5),
                s.AtPixels(-10, -5), s.AtPixels(3, -6)
            };
            g.Graphics.FillPolygon(SharedShapeResources.Instance.VesselBrush, hull);
        }

        internal static Angle BoatHeading(VoyageHandler voyage)
        {
            return voyage.HasReliableHeading() ? voyage.Heading : voyage.Ground.Course;
        }
    }
}
