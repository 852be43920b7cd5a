using System.Drawing;
using System.Windows.Forms;
using Torrimex.Obdatra.Applications.AbstractChart;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.SharedUI
{
    /// <summary>
    /// Pans from the pan zones: a press there and a drag moves the chart with the mouse (Canvas.Center), a click there
    /// pans a step towards that edge; either way the chart stops following the vessel. Presses elsewhere are left to
    /// the next handlers.
    /// </summary>
    public class PanIH : InteractionHandler
    {
        private const int DragThreshold = 4;

        private CanvasArea? _Area;
        private Point _Start;
        private Point _Last;
        private bool _Dragging;

        public override bool MouseDown(object sender, MouseEventArgs ev, ref bool sticky)
        {
            Stop();
            if (ev.Button != MouseButtons.Left)
            {
                return false;
            }
            PanZone zone = Canvas.GetLayer("Window").FindFirst(new Layer.TypeSearch(typeof(PanZone))) as PanZone;
            _Area = zone == null ? null : zone.AreaAt(ev.Location);
            _Start = _Last = ev.Location;
            return _Area.HasValue;
        }

        public override bool MouseMove(object sender, MouseEventArgs ev)
        {
            if (!_Area.HasValue || ev.Button != MouseButtons.Left)
            {
                return false;
            }
            ChartCanvas chart = (ChartCanvas)Canvas;
            if (!_Dragging)
            {
                if (ShapeGeometry.Near(ev.Location, _Start, DragThreshold))
                {
                    return true;
                }
                _Dragging = true;
                chart.ShowBoat = false;
            }
            IGlobeContext g = Canvas.GetContext();
            Point center = g.ToDev(Canvas.Center);
            Canvas.Center = g.ToGlobe(new Point(center.X - (ev.X - _Last.X), center.Y - (ev.Y - _Last.Y)));
            _Last = ev.Location;
            return true;
        }

        public override bool MouseUp(object sender, MouseEventArgs ev)
        {
            if (!_Area.HasValue)
            {
                return false;
            }
            ChartCanvas chart = (ChartCanvas)Canvas;
            if (!_Dragging)
            {
                chart.UserInitiatedPan(_Area.Value);
            }
            chart.EndPan();
            Stop();
            return true;
        }

        /// <summary>
        /// Ends a pan in progress (e.g. when the mouse leaves the chart).
        /// </summary>
        public void Stop()
        {
            _Area = null;
            _Dragging = false;
        }
    }
}
