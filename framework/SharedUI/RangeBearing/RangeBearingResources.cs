/*
 * Holds one set of drawing tools for the range and bearing lines, all in the RangeBearing colour:
 * a 2-pixel solid pen for the current leg, a 1-pixel dashed pen for earlier legs and a brush for
 * the clicked points. SetPalette builds them again from Palette, which reads the chart palette at
 * that moment, so it must be called again after the palette changes.
 */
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
            // Built once in the constructor, so the getters never return null.
            SetPalette();
        }

        public static RangeBearingResources Instance
        {
            get { return _Instance; }
        }

        private System.Drawing.Pen _LinePen;
        public System.Drawing.Pen LinePen
        {
            get { return _LinePen; }
            private set { _LinePen = value; }
        }

        private System.Drawing.Pen _HistoryPen;
        public System.Drawing.Pen HistoryPen
        {
            get { return _HistoryPen; }
            private set { _HistoryPen = value; }
        }

        private System.Drawing.Brush _PointBrush;
        public System.Drawing.Brush PointBrush
        {
            get { return _PointBrush; }
            private set { _PointBrush = value; }
        }

        public void SetPalette()
        {
            LinePen = Palette.NewPen(Pen.RangeBearing, 2);
            HistoryPen = Palette.NewPen(Pen.RangeBearing, 1);
            // Only HistoryPen is dashed; LinePen stays solid.
            HistoryPen.DashStyle = DashStyle.Dash;
            PointBrush = Palette.NewBrush(Pen.RangeBearing);
        }
    }
}
