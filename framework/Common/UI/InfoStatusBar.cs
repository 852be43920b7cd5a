/*
 * Paints every panel of a Windows Forms status bar itself. Each layout pass switches all panels to
 * owner-draw. Each draw fills the panel with BackColor, writes its text in Font and ForeColor with
 * a StringFormat built from the alignment, trimming and flag properties, and draws a BorderColor
 * line at the panel's right edge. Setting those properties does not repaint the bar; they take
 * effect at the next draw.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Torrimex.Obdatra.Common.UI
{
    /// <summary>A status bar that draws its panels itself: text in the bar's colours and font, a border line between panels.</summary>
    public class InfoStatusBar : System.Windows.Forms.StatusBar
    {
        public InfoStatusBar()
        {
            // StringFormatFlags and StringTrimming start at their zero values: no flags, and
            // trimming None.
            BorderColor = Color.White;
            StringAlignment = StringAlignment.Near;
            LineAlignment = StringAlignment.Center;
        }

        private Color _BorderColor;
        public Color BorderColor
        {
            get { return _BorderColor; }
            set { _BorderColor = value; }
        }

        private StringAlignment _LineAlignment;
        public StringAlignment LineAlignment
        {
            get { return _LineAlignment; }
            set { _LineAlignment = value; }
        }

        private StringAlignment _StringAlignment;
        public StringAlignment StringAlignment
        {
            get { return _StringAlignment; }
            set { _StringAlignment = value; }
        }

        private StringFormatFlags _StringFormatFlags;
        public StringFormatFlags StringFormatFlags
        {
            get { return _StringFormatFlags; }
            set { _StringFormatFlags = value; }
        }

        private StringTrimming _StringTrimming;
        public StringTrimming StringTrimming
        {
            get { return _StringTrimming; }
            set { _StringTrimming = value; }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            foreach (StatusBarPanel panel in Panels)
            {
                // Panels added after construction become owner-draw only on the next layout; until
                // then, OnDrawItem is not called for them.
                if (panel.Style != StatusBarPanelStyle.OwnerDraw)
                    panel.Style = StatusBarPanelStyle.OwnerDraw;
            }
            base.OnLayout(levent);
        }

        protected override void OnDrawItem(StatusBarDrawItemEventArgs sbdevent)
        {
            Rectangle r = sbdevent.Bounds;
            using (StringFormat format = new StringFormat(StringFormatFlags))
            using (SolidBrush back = new SolidBrush(BackColor))
            using (SolidBrush fore = new SolidBrush(ForeColor))
            using (System.Drawing.Pen border = new System.Drawing.Pen(BorderColor))
            {
                format.Alignment = StringAlignment;
                format.LineAlignment = LineAlignment;
                format.Trimming = StringTrimming;
                sbdevent.Graphics.FillRectangle(back, r);
                sbdevent.Graphics.DrawString(sbdevent.Panel.Text, Font, fore, r, format);
                // The line is drawn at Right - 1 because Right lies one pixel outside the
                // rectangle.
                sbdevent.Graphics.DrawLine(border, r.Right - 1, r.Top, r.Right - 1, r.Bottom);
            }
            // The base call still raises DrawItem, so subscribers can paint over this drawing.
            base.OnDrawItem(sbdevent);
        }
    }
}
