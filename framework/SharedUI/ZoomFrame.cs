using System;
using System.Drawing;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.SharedUI
{
    /// <summary>
    /// The frame dragged on the canvas to zoom (see FrameMode); drawn on the "Interaction" layer while dragged.
    /// A proportional frame keeps the canvas's aspect ratio, centred on the height where the drag started.
    /// </summary>
    public class ZoomFrame : ShapeBase
    {
        private readonly Canvas _Canvas;
        private readonly bool _Proportional;
        private Point _Start;
        private Point _End;
        private System.Drawing.Pen _Pen;
        private System.Drawing.Brush _Brush;

        public ZoomFrame(Canvas canvas, FrameMode mode, bool proportional)
        {
            _Canvas = canvas;
            _Proportional = proportional;
        }

        /// <summary>
        /// Takes the frame's pen (and fill, unless Brush.None) from the canvas's palette sets.
        /// </summary>
        public void SetPalette(System.Drawing.Pen[] penSet, int pen, System.Drawing.Brush[] brushSet, int brush)
        {
            _Pen = penSet[pen];
            _Brush = brush == Brush.None ? null : brushSet[brush];
        }

        private int _Minimum;
        /// <summary>
        /// Smallest width in pixels of a frame that zooms.
        /// </summary>
        public int Minimum
        {
            get { return _Minimum; }
            set { _Minimum = value; }
        }

        public void Start(Point p)
        {
            _Start = p;
            _End = p;
        }

        public void Track(Point p)
        {
            _End = p;
        }

        public Rectangle Bounds
        {
            get
            {
                int width = Math.Abs(_End.X - _Start.X);
                int height = _Proportional ? width * _Canvas.Height / Math.Max(1, _Canvas.Width) : Math.Abs(_End.Y - _Start.Y);
                int top = _Proportional ? _Start.Y - height / 2 : Math.Min(_Start.Y, _End.Y);
                return new Rectangle(Math.Min(_Start.X, _End.X), top, width, height);
            }
        }

        public bool Valid()
        {
            return Math.Abs(_End.X - _Start.X) > Minimum;
        }

        public bool ZoomingIn()
        {
            return _End.X > _Start.X;
        }

        public bool Contains(Point p)
        {
            return Bounds.Contains(p);
        }

        public override bool Contains(IGlobeContext g, GlobePoint pos)
        {
            return false;
        }

        public override void Draw(IGlobeContext g)
        {
            Rectangle r = Bounds;
            if (_Brush != null)
            {
                g.Graphics.FillRectangle(_Brush, r);
            }
            g.Graphics.DrawRectangle(_Pen, r);
        }
    }
}
