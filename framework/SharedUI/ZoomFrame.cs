using System;
using System.Drawing;
using Torrimex.Obdatra.UICanvas;
using Pen = Torrimex.Obdatra.SharedUI.Pen;
using Brush = Torrimex.Obdatra.SharedUI.Brush;

namespace Torrimex.Obdatra.SharedUI
{
    public class ZoomFrame
    {
        public ZoomFrame(Canvas canvas, FrameMode mode, bool flag) { }
        public void SetPalette(System.Drawing.Pen[] penSet, Pen pen, System.Drawing.Brush[] brushSet, Brush brush) { }
        public int Minimum { get; set; }
        public bool Valid() { throw new NotImplementedException(); }
        public bool ZoomingIn() { throw new NotImplementedException(); }
        public bool Contains(Point p) { throw new NotImplementedException(); }
    }
}
