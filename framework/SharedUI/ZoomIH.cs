using System.Drawing;
using System.Windows.Forms;
using Torrimex.Obdatra.Applications.AbstractChart;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.SharedUI
{
    /// <summary>
    /// Zooms with a frame dragged by the left button: a valid frame dragged rightwards zooms in so that the frame fills
    /// the canvas width, leftwards zooms out so that the canvas width shrinks to the frame; the frame's centre becomes the
    /// chart's centre (within the chart's zoom limits). A press and release without a valid frame is left to the next
    /// handlers (a click).
    /// </summary>
    public class ZoomIH : InteractionHandler
    {
        private const string LayerName = "Interaction";

        protected ZoomFrame _Frame;
        private bool _Dragging;

        protected override void OnAttach()
        {
            Initialize();
        }

        protected virtual void Initialize()
        {
            _Frame = new ZoomFrame(Canvas, FrameMode.Horizontal, true);
            _Frame.SetPalette(Canvas.PenSet, Pen.SelectedPen, Canvas.BrushSet, Brush.None);
        }

        public override bool MouseDown(object sender, MouseEventArgs ev, ref bool sticky)
        {
            if (ev.Button == MouseButtons.Left)
            {
                _Frame.Start(ev.Location);
                _Dragging = true;
            }
            return false;
        }

        public override bool MouseMove(object sender, MouseEventArgs ev)
        {
            if (!_Dragging || ev.Button != MouseButtons.Left)
            {
                return false;
            }
            _Frame.Track(ev.Location);
            Layer layer = Canvas.GetLayer(LayerName);
            layer.Remove(_Frame);
            if (_Frame.Valid())
            {
                layer.Add(_Frame);
            }
            Canvas.Redraw();
            return true;
        }

        public override bool MouseUp(object sender, MouseEventArgs ev)
        {
            if (!_Dragging)
            {
                return false;
            }
            _Frame.Track(ev.Location);
            bool zoom = _Frame.Valid();
            if (zoom)
            {
                Zoom();
            }
            Reset();
            return zoom;
        }

        public override void Reset()
        {
            if (_Dragging)
            {
                _Dragging = false;
                Canvas.GetLayer(LayerName).Remove(_Frame);
                Canvas.Redraw();
            }
            base.Reset();
        }

        private void Zoom()
        {
            Rectangle r = _Frame.Bounds;
            Point focus = new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
            GlobePoint center = Canvas.GetContext().ToGlobe(focus);
            double ratio = (double)r.Width / Canvas.Width;
            ((ChartCanvas)Canvas).UserInitiatedZoom(_Frame.ZoomingIn() ? ratio : 1 / ratio, focus);
            Canvas.Center = center;
        }
    }
}
