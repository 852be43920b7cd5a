/*
 * Draws a framed text box offset down and right of a fixed chart position, with the text taken
 * from ChartObjectInfo.LongInfo. Contains always returns false, and Move and OnRemove do nothing,
 * so the box is display-only and stays where it was created. Text and frame use the palette ids
 * given at construction, and the background uses the shared info background brush.
 */
using System.Drawing;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.Applications.AbstractChart
{
    /// <summary>
    /// Box beside a chart position with the chart objects found there (text in palette id textColor, frame in frameColor).
    /// </summary>
    public class ObjectInfoShape : IShape
    {
        private const int Offset = 8;
        private readonly GlobePoint _Position;
        private readonly int _TextColor;
        private readonly int _FrameColor;

        public ObjectInfoShape(ChartCanvas canvas, GlobePoint pos, ChartObjectInfo info, int textColor, int frameColor)
        {
            _Position = pos;
            _TextColor = textColor;
            _FrameColor = frameColor;
            // A null info gives an empty label, which makes Draw return without drawing anything.
            Label = info == null ? string.Empty : info.LongInfo;
        }

        /// <summary>
        /// Always false, so hit tests never pick this box.
        /// </summary>
        public bool Contains(IGlobeContext g, GlobePoint pos) { return false; }

        public void Draw(IGlobeContext g)
        {
            if (string.IsNullOrEmpty(Label))
            {
                return;
            }
            Point p = g.ToDev(_Position);
            SizeF size = g.Graphics.MeasureString(Label, g.Font);
            // The box starts Offset (8) pixels right of and below the device point and is 4 pixels
            // larger than the text. A 100x14 label at (50,20) gives a box at (58,28) sized 104x18,
            // with the text at (60,30).
            RectangleF box = new RectangleF(p.X + Offset, p.Y + Offset, size.Width + 4, size.Height + 4);
            g.Graphics.FillRectangle(g.GetSharedBrush(SharedUI.Pen.InfoBackground), box);
            g.Graphics.DrawRectangle(g.GetSharedPen(_FrameColor), box.X, box.Y, box.Width, box.Height);
            g.Graphics.DrawString(Label, g.Font, g.GetSharedBrush(_TextColor), box.X + 2, box.Y + 2);
        }

        private string _Label;
        public string Label
        {
            get { return _Label; }
            set { _Label = value; }
        }
        public void Move(GlobePoint pos) { }
        public void OnRemove() { }
    }
}
