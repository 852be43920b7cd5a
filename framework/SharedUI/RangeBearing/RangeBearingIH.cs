using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Obdatra.Applications.AbstractChart;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.SharedUI.RangeBearing
{
    /// <summary>
    /// Measures range and bearing (rhumb line), reports them to the canvas's IRangeBearingInfo and, as a shape on the
    /// "Interaction" layer, draws the lines. Pivot (from the boat): from the vessel to the point clicked (or dragged to).
    /// Point to point: a click sets the start, the next the end (the line follows the cursor in between); with
    /// ShowHistory further clicks add legs and the range reported is their sum, without it they start anew.
    /// </summary>
    public class RangeBearingIH : InteractionHandler, IShape
    {
        private const int PointRadius = 3;

        private readonly List<GlobePoint> _Points = new List<GlobePoint>();
        private GlobePoint? _Cursor;
        private bool _Pivot;
        private bool _ShowHistory;
        private bool _Enabled;

        /// <summary>
        /// True: from the boat; false: point to point. Changing it starts a new measurement.
        /// </summary>
        public bool Pivot
        {
            get { return _Pivot; }
            set
            {
                _Pivot = value;
                Clear();
            }
        }

        public bool ShowHistory
        {
            get { return _ShowHistory; }
            set { _ShowHistory = value; }
        }

        public bool Enabled
        {
            get { return _Enabled; }
            set { _Enabled = value; }
        }

        public override bool MouseDown(object sender, MouseEventArgs ev, ref bool sticky)
        {
            return Enabled && ev.Button == MouseButtons.Left;
        }

        public override bool MouseMove(object sender, MouseEventArgs ev)
        {
            bool follow = _Pivot ? ev.Button == MouseButtons.Left : _Points.Count == 1 || (_Points.Count > 1 && ShowHistory);
            if (!Enabled || !follow)
            {
                return false;
            }
            bool onLastPoint = _Points.Count > 0 && ShapeGeometry.Near(Canvas.GetContext().ToDev(_Points[_Points.Count - 1]), ev.Location, PointRadius);
            _Cursor = onLastPoint ? (GlobePoint?)null : Canvas.GetContext().ToGlobe(ev.Location);
            Report();
            Canvas.Redraw();
            return true;
        }

        public override bool MouseUp(object sender, MouseEventArgs ev)
        {
            if (!Enabled || ev.Button != MouseButtons.Left)
            {
                return false;
            }
            if (_Pivot || (!ShowHistory && _Points.Count == 2))
            {
                _Points.Clear();
            }
            _Points.Add(Canvas.GetContext().ToGlobe(ev.Location));
            _Cursor = null;
            Report();
            Canvas.Redraw();
            return true;
        }

        /// <summary>
        /// The measured line: from the vessel to the end point (Pivot), or the clicked points; ended by the cursor while it follows.
        /// </summary>
        private List<GlobePoint> Line()
        {
            List<GlobePoint> line = new List<GlobePoint>();
            if (_Pivot)
            {
                line.Add(SharedModuleManager.VoyageHandler.Position);
            }
            if (!_Pivot || !_Cursor.HasValue)
            {
                line.AddRange(_Points);
            }
            if (_Cursor.HasValue)
            {
                line.Add(_Cursor.Value);
            }
            return line;
        }

        private void Report()
        {
            ChartCanvas chart = Canvas as ChartCanvas;
            List<GlobePoint> line = Line();
            if (chart == null || chart.RangeBearingInfo == null || line.Count < 2)
            {
                return;
            }
            IGlobeCalc calc = GlobeCalc.Instance(Curve.Rhumb);
            double total = 0;
            for (int i = 0; i + 1 < line.Count; i++)
            {
                total += calc.Length(line[i], line[i + 1]).InMeters;
            }
            GlobePoint from = line[line.Count - 2];
            GlobePoint to = line[line.Count - 1];
            bool cumulative = line.Count > 2;
            IRangeBearingInfo info = chart.RangeBearingInfo;
            info.SetRange(cumulative ? Distance.Meters(total) : calc.Length(from, to), cumulative);
            info.BearingTo = calc.Course(from, to);
            info.BearingFrom = calc.Course(to, from);
        }

        private void Clear()
        {
            _Points.Clear();
            _Cursor = null;
        }

        public bool Contains(IGlobeContext g, GlobePoint pos)
        {
            Point p = g.ToDev(pos);
            return Enabled && _Points.Exists(delegate(GlobePoint q) { return ShapeGeometry.Near(g.ToDev(q), p, ShapeGeometry.PointTolerance); });
        }

        public void Draw(IGlobeContext g)
        {
            if (!Enabled)
            {
                return;
            }
            RangeBearingResources resources = RangeBearingResources.Instance;
            List<GlobePoint> line = Line();
            for (int i = 0; i + 1 < line.Count; i++)
            {
                System.Drawing.Pen pen = i + 2 < line.Count ? resources.HistoryPen : resources.LinePen;
                g.Graphics.DrawLine(pen, g.ToDev(line[i]), g.ToDev(line[i + 1]));
            }
            foreach (GlobePoint point in _Points)
            {
                Point p = g.ToDev(point);
                g.Graphics.FillEllipse(resources.PointBrush, p.X - PointRadius, p.Y - PointRadius, 2 * PointRadius, 2 * PointRadius);
            }
        }

        public string Label
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Moves the last point set.
        /// </summary>
        public void Move(GlobePoint pos)
        {
            if (_Points.Count > 0)
            {
                _Points[_Points.Count - 1] = pos;
                Report();
            }
        }

        public void OnRemove()
        {
            Clear();
        }
    }
}
