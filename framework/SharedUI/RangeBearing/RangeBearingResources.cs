using System.Drawing.Drawing2D;

namespace Torrimex.Obdatra.SharedUI.RangeBearing
{
    /// <summary>
    /// Pens and brushes of the range and bearing lines for the current palette.
    /// </summary>
    public class RangeBearingResources
    {
        private static readonly RangeBearingResources _Instance = new RangeBearingResources();

        private RangeBearingResources()
        {
            SetPalette();
        }

        public static RangeBearingResources Instance
        {
            get { return _Instance; }
        }

        public System.Drawing.Pen LinePen { get; private set; }
        public System.Drawing.Pen HistoryPen { get; private set; }
        public System.Drawing.Brush PointBrush { get; private set; }

        public void SetPalette()
        {
            LinePen = Palette.NewPen(Pen.RangeBearing, 2);
            HistoryPen = Palette.NewPen(Pen.RangeBearing, 1);
            HistoryPen.DashStyle = DashStyle.Dash;
            PointBrush = Palette.NewBrush(Pen.RangeBearing);
        }
    }
}
