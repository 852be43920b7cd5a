using System;
using System.Drawing;
using Torrimex.Obdatra.Common.UnitConversion;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;

namespace Torrimex.Obdatra.Applications.AbstractChart
{
    /// <summary>
    /// A radar (MARPA) target: a ring at its position, filled while selected; with details its label and
    /// range, with CPA its closest point of approach to the vessel on its present course.
    /// </summary>
    public class TargetSymbol : global::Torrimex.Obdatra.UICanvas.IShape
    {
        private const int Radius = 7;

        public TargetSymbol(Guid id, GlobePoint pos)
        {
            ID = id;
            Position = pos;
        }

        public GlobePoint Position { get; private set; }
        public Guid ID { get; }
        public bool Selected { get; set; }
        public bool ShowCPA { get; set; }
        public bool ShowDetails { get; set; }
        public string Label { get; set; }

        public bool Contains(IGlobeContext g, GlobePoint pos)
        {
            return SharedUI.ShapeGeometry.Near(g.ToDev(Position), g.ToDev(pos), Radius);
        }

        public void Draw(IGlobeContext g)
        {
            Point p = g.ToDev(Position);
            Rectangle ring = new Rectangle(p.X - Radius, p.Y - Radius, 2 * Radius, 2 * Radius);
            if (Selected)
            {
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
            double range = calc.Length(voyage.Position, Position).InMeters;
            string text = ShowDetails ? Label + " " + DistanceText(range) : string.Empty;
            if (ShowCPA)
            {
                double off = (calc.Course(voyage.Position, Position) - voyage.Ground.Course).InRad;
                text += " CPA " + DistanceText(Math.Cos(off) > 0 ? range * Math.Abs(Math.Sin(off)) : range);
            }
            return text.Trim();
        }

        private static string DistanceText(double meters)
        {
            return string.Format(NauticalFormatProvider.Instance, NauticalFormatProvider.DistFmt(meters), meters);
        }

        public void Move(GlobePoint pos)
        {
            Position = pos;
        }

        public void OnRemove() { }
    }
}
