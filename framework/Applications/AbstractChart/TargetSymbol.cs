/*
 * A target shape holding an id, a position and display flags. Draw renders a ring, filled while
 * Selected. When details or CPA are on, it also writes a text that Text builds from the shared
 * voyage handler's position and course over ground. Contains tests nearness in device pixels, and
 * Move is the only way to change the position after construction, because the Position setter is
 * private.
 */
using System;
using System.Drawing;
using Torrimex.Obdatra.Common.UnitConversion;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.Applications.AbstractChart
{
    /// <summary>
    /// A radar (MARPA) target: a ring at its position, filled while selected; with details its label and
    /// range, with CPA its closest point of approach to the vessel on its present course.
    /// </summary>
    public class TargetSymbol : IShape
    {
        /// <summary>
        /// Ring radius in pixels; it also sets the hit-test distance in Contains and the offset of
        /// the text from the centre.
        /// </summary>
        private const int Radius = 7;

        public TargetSymbol(Guid id, GlobePoint pos)
        {
            _ID = id;
            Position = pos;
        }

        private GlobePoint _Position;
        public GlobePoint Position
        {
            get { return _Position; }
            private set { _Position = value; }
        }

        private readonly Guid _ID;
        public Guid ID
        {
            get { return _ID; }
        }

        private bool _Selected;
        public bool Selected
        {
            get { return _Selected; }
            set { _Selected = value; }
        }

        private bool _ShowCPA;
        public bool ShowCPA
        {
            get { return _ShowCPA; }
            set { _ShowCPA = value; }
        }

        private bool _ShowDetails;
        public bool ShowDetails
        {
            get { return _ShowDetails; }
            set { _ShowDetails = value; }
        }

        private string _Label;
        public string Label
        {
            get { return _Label; }
            set { _Label = value; }
        }

        public bool Contains(IGlobeContext g, GlobePoint pos)
        {
            // Both points are converted to device pixels first, so the hit area stays Radius
            // pixels at any chart scale.
            return SharedUI.ShapeGeometry.Near(g.ToDev(Position), g.ToDev(pos), Radius);
        }

        public void Draw(IGlobeContext g)
        {
            Point p = g.ToDev(Position);
            // The ring's 14x14 bounding box is centred on the target's device point.
            Rectangle ring = new Rectangle(p.X - Radius, p.Y - Radius, 2 * Radius, 2 * Radius);
            if (Selected)
            {
                // The fill comes before the outline, so the black ring stays visible over the
                // selection fill.
                g.Graphics.FillEllipse(g.GetSharedBrush(SharedUI.Pen.Selected), ring);
            }
            g.Graphics.DrawEllipse(g.GetSharedPen(SharedUI.Pen.Black), ring);
            if (ShowDetails || ShowCPA)
            {
                g.Graphics.DrawString(Text(), g.Font, g.GetSharedBrush(SharedUI.Pen.Black), p.X + Radius, p.Y + Radius);
            }
        }

        private string Text()
        {
            VoyageHandler voyage = SharedModuleManager.VoyageHandler;
            IGlobeCalc calc = GlobeCalc.Instance(Curve.Geodesic);
            // Geodesic range in meters from the vessel's position to the target.
            double range = calc.Length(voyage.Position, Position).InMeters;
            string text = ShowDetails ? Label + " " + DistanceText(range) : string.Empty;
            if (ShowCPA)
            {
                // off is the angle between the bearing to the target and the vessel's course over
                // ground.
                double off = (calc.Course(voyage.Position, Position) - voyage.Ground.Course).InRad;
                // For a target ahead (cos(off) > 0), CPA is the cross-track distance range times
                // abs(sin(off)). For example, a range of 1000 m with off 30° gives 500 m. With off
                // 120°, cos(off) is negative and CPA is the present range, 1000 m. The target is
                // treated as a fixed point.
                text += " CPA " + DistanceText(Math.Cos(off) > 0 ? range * Math.Abs(Math.Sin(off)) : range);
            }
            // Trim drops the leading space left when only CPA is shown, since text then starts
            // with " CPA".
            return text.Trim();
        }

        private static string DistanceText(double meters)
        {
            // The format string comes from DistFmt for this value, and the nautical format
            // provider applies it to the meters.
            return string.Format(NauticalFormatProvider.Instance, NauticalFormatProvider.DistFmt(meters), meters);
        }

        public void Move(GlobePoint pos)
        {
            Position = pos;
        }

        public void OnRemove() { }
    }
}
