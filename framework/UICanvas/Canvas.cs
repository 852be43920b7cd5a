/*
 * A double-buffered map control paints the chart background and then each layer in list order, all
 * through one GlobeContext that carries the projection from Center, MapScale and Azimuth. Setting
 * any of those three repaints the control. Hit tests walk the layers from last to first, so
 * later-added layers win. Mouse events go to the interaction handler of ViewHandler's current
 * view. The canvas keeps a held state, so after a sticky press, or with a handler that starts
 * held, moves reach the handler as left-button drags until the next click.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedUI;

namespace Torrimex.Obdatra.UICanvas
{
    /// <summary>
    /// Map control: the chart (DrawChart) under named layers of shapes, a projection (Center, MapScale,
    /// Azimuth) and the mouse handed to the interaction handler of the current view.
    /// </summary>
    public class Canvas : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Paint order is list order with later layers on top; search order is the reverse.
        /// </summary>
        private readonly List<Layer> _Layers = new List<Layer>();
        private readonly GlobeContext _Context;
        private GlobePoint _Center;
        private double _MapScale = 50000;
        private Angle _Azimuth;
        private InteractionHandler _Handler;
        /// <summary>
        /// While _Held is set, mouse moves are reported with the left button down even when no
        /// button is pressed; while _SkipUp is set, the next MouseUp is swallowed.
        /// </summary>
        private bool _Held;
        private bool _SkipUp;

        public Canvas()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            _Context = new GlobeContext(this);
            // Pen and brush sets must exist before the first paint, because GlobeContext.Begin
            // reads their ChartWidget entries.
            UsePalette();
        }

        private Control _PaneBaseForm;
        public Control PaneBaseForm
        {
            get { return _PaneBaseForm; }
            set { _PaneBaseForm = value; }
        }

        private IViewHandler _ViewHandler;
        public IViewHandler ViewHandler
        {
            get { return _ViewHandler; }
            set { _ViewHandler = value; }
        }

        private System.Drawing.Pen[] _PenSet;
        public System.Drawing.Pen[] PenSet
        {
            get { return _PenSet; }
            private set { _PenSet = value; }
        }

        private System.Drawing.Brush[] _BrushSet;
        public System.Drawing.Brush[] BrushSet
        {
            get { return _BrushSet; }
            private set { _BrushSet = value; }
        }

        private Point _MousePoint;
        /// <summary>
        /// Last mouse position in the canvas (device).
        /// </summary>
        internal Point MousePoint
        {
            get { return _MousePoint; }
            private set { _MousePoint = value; }
        }

        public GlobePoint Center
        {
            get { return _Center; }
            set { _Center = value; OnViewChanged(); }
        }

        /// <summary>
        /// Scale denominator (50000 = 1:50000).
        /// </summary>
        public double MapScale
        {
            get { return _MapScale; }
            set { _MapScale = value; OnViewChanged(); }
        }

        public Angle Azimuth
        {
            get { return _Azimuth; }
            set { _Azimuth = value; OnViewChanged(); }
        }

        public Layer GetLayer(string name)
        {
            // Returns the first layer with this name, or null; Add does not check that names are
            // unique.
            return _Layers.Find(delegate(Layer l) { return l.Name == name; });
        }

        public void Add(Layer layer)
        {
            _Layers.Add(layer);
        }

        public IGlobeContext GetContext()
        {
            return _Context;
        }

        public void SetCursor(Cursor cursor)
        {
            Cursor = cursor;
        }

        public void Redraw()
        {
            Invalidate();
        }

        public IShape FindFirst(Layer.ISearch search, out Layer layer)
        {
            // Searches from the last-added layer down and reports which layer held the match;
            // layer is null when nothing matches.
            for (int i = _Layers.Count - 1; i >= 0; i--)
            {
                IShape shape = _Layers[i].FindFirst(search);
                if (shape != null)
                {
                    layer = _Layers[i];
                    return shape;
                }
            }
            layer = null;
            return null;
        }

        /// <summary>
        /// The topmost findable shape at the position.
        /// </summary>
        public IShape FindNearest(GlobePoint pos)
        {
            for (int i = _Layers.Count - 1; i >= 0; i--)
            {
                IShape shape = _Layers[i].FindFirst(_Context, pos);
                if (shape != null)
                {
                    return shape;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds the pen and brush sets from the palette's colours for the current chart palette.
        /// </summary>
        protected void UsePalette()
        {
            // Both arrays are indexed by palette id, e.g. Colors.ChartWidget, so they are sized by
            // Palette.Count.
            PenSet = new System.Drawing.Pen[Palette.Count];
            BrushSet = new System.Drawing.Brush[Palette.Count];
            for (int i = 0; i < Palette.Count; i++)
            {
                PenSet[i] = new System.Drawing.Pen(Palette.GetColor(i));
                BrushSet[i] = new SolidBrush(Palette.GetColor(i));
            }
        }

        protected virtual void OnViewChanged()
        {
            Invalidate();
        }

        protected virtual void DrawChart(IGlobeContext g)
        {
            g.Graphics.Clear(BackColor);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Graphics exists on the context only between Begin and End; the finally block clears
            // it even if a layer throws.
            _Context.Begin(e.Graphics);
            try
            {
                DrawChart(_Context);
                // Iterates a copy, so a layer added during drawing does not break the loop.
                foreach (Layer layer in _Layers.ToArray())
                {
                    layer.Draw(_Context);
                }
            }
            finally
            {
                _Context.End();
            }
        }

        /// <summary>
        /// Ends a held (sticky or simulated) drag.
        /// </summary>
        internal void Release()
        {
            _Held = false;
            _SkipUp = false;
        }

        /// <summary>
        /// The current view's handler; a handler new to the canvas starts held if its InitialSimDownValue says so.
        /// </summary>
        private InteractionHandler CurrentHandler()
        {
            // A change of handler drops any held or skip state before the new handler's
            // InitialSimDownValue decides whether it starts held.
            InteractionHandler ih = ViewHandler == null ? null : ViewHandler.CurrentInteractionHandler;
            if (ih != _Handler)
            {
                _Handler = ih;
                Release();
                _Held = ih != null && ih.InitialSimDownValue;
            }
            return ih;
        }

        /// <summary>
        /// A MouseDown whose handler sets sticky keeps the button held (its MouseUp is swallowed) until the next click.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            MousePoint = e.Location;
            InteractionHandler ih = CurrentHandler();
            if (ih == null)
            {
                return;
            }
            // While held, this press only releases the hold and is not passed to the handler; its
            // MouseUp still reaches the handler, since _SkipUp was already consumed or never set.
            if (_Held)
            {
                _Held = false;
                return;
            }
            bool sticky = false;
            // The handler may set sticky to keep the button logically down after release. For
            // example, a sticky press swallows its own MouseUp, and moves are then left-button
            // drags until the next press.
            ih.MouseDown(this, e, ref sticky);
            _Held = sticky;
            _SkipUp = sticky;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            MousePoint = e.Location;
            InteractionHandler ih = CurrentHandler();
            if (ih != null)
            {
                // While held with no real button down, the move is rewritten as a left-button move
                // at the same point, so handlers see a drag.
                ih.MouseMove(this, _Held && e.Button == MouseButtons.None ? new MouseEventArgs(MouseButtons.Left, e.Clicks, e.X, e.Y, e.Delta) : e);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            MousePoint = e.Location;
            InteractionHandler ih = CurrentHandler();
            if (ih == null)
            {
                return;
            }
            // Swallows only the MouseUp that follows a sticky press.
            if (_SkipUp)
            {
                _SkipUp = false;
                return;
            }
            ih.MouseUp(this, e);
        }
    }
}
