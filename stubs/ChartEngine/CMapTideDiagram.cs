// Stand-in for the C-Map tide diagram: a station's tide curve for one day, in UTC or station local time.
using System;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Obdatra.Applications.AbstractChart;
using Torrimex.Obdatra.SharedLocalModules;

namespace Torrimex.Obdatra.Applications.Chart.CMap
{
    public class CMapTideDiagram : Control, ITideDiagram
    {
        private const int Samples = 144;
        private const int Margin = 36;

        private TidePosition _Station;
        private bool _OutputUtc;

        public CMapTideDiagram()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
            BackColor = Color.White;
        }

        private DateTime _CurrentUtc;
        public DateTime CurrentUtc
        {
            get { return _CurrentUtc; }
            set { _CurrentUtc = value; }
        }

        public Guid StationID
        {
            get { return _Station == null ? Guid.Empty : _Station.ID; }
            set { _Station = SharedModuleManager.TidesHandler.Station(value); }
        }

        public bool OutputUtc
        {
            get { return _OutputUtc; }
            set
            {
                _OutputUtc = value;
                Invalidate();
            }
        }

        public string StationName
        {
            get { return _Station == null ? string.Empty : _Station.Name; }
        }

        public void Redraw()
        {
            Invalidate();
        }

        /// <summary>
        /// Shows the day of the given time: a UTC time as it is, any other in the diagram's output time.
        /// </summary>
        public void SetDate(DateTime date)
        {
            CurrentUtc = date.Kind == DateTimeKind.Utc ? date : DateTime.SpecifyKind(date - OutputOffset, DateTimeKind.Utc);
        }

        /// <param name="corrected">true: in station local time; false: in UTC</param>
        /// <param name="time">the hour of the day of the returned time</param>
        public DateTime GetStationDateTime(bool corrected, out double time)
        {
            DateTime result = corrected ? DateTime.SpecifyKind(CurrentUtc + _Station.UtcOffset, DateTimeKind.Unspecified) : CurrentUtc;
            time = result.TimeOfDay.TotalHours;
            return result;
        }

        private TimeSpan OutputOffset
        {
            get { return _OutputUtc ? TimeSpan.Zero : _Station.UtcOffset; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_Station == null)
            {
                return;
            }

            Graphics g = e.Graphics;
            TimeSpan offset = OutputOffset;
            DateTime shown = CurrentUtc + offset;
            DateTime dayStartUtc = shown.Date - offset;
            double[] heights = new double[Samples + 1];
            double min = double.MaxValue;
            double max = double.MinValue;
            for (int i = 0; i < heights.Length; i++)
            {
                heights[i] = _Station.Height(dayStartUtc.AddDays((double)i / Samples));
                min = Math.Min(min, heights[i]);
                max = Math.Max(max, heights[i]);
            }
            double low = Math.Floor(min);
            double high = Math.Ceiling(max);
            Rectangle plot = new Rectangle(Margin, Margin / 2, Math.Max(1, Width - Margin * 3 / 2), Math.Max(1, Height - Margin * 3 / 2));
            Func<double, double, PointF> at = delegate(double hours, double height)
            {
                return new PointF(
                    plot.Left + (float)(hours / 24 * plot.Width),
                    plot.Bottom - (float)((height - low) / (high - low) * plot.Height));
            };

            g.DrawRectangle(Pens.Gray, plot);
            for (int hour = 0; hour <= 24; hour += 3)
            {
                PointF p = at(hour, low);
                g.DrawLine(Pens.LightGray, p.X, plot.Top, p.X, plot.Bottom);
                g.DrawString(hour.ToString("00"), Font, Brushes.Black, p.X - 8, plot.Bottom + 2);
            }
            for (double level = low; level <= high; level += 1)
            {
                PointF p = at(0, level);
                g.DrawLine(Pens.LightGray, plot.Left, p.Y, plot.Right, p.Y);
                g.DrawString(level.ToString("0") + " m", Font, Brushes.Black, 2, p.Y - 7);
            }
            PointF[] curve = new PointF[heights.Length];
            for (int i = 0; i < curve.Length; i++)
            {
                curve[i] = at(24.0 * i / Samples, heights[i]);
            }
            g.DrawLines(Pens.Blue, curve);

            double now = (shown - shown.Date).TotalHours;
            PointF mark = at(now, _Station.Height(CurrentUtc));
            g.DrawLine(Pens.Red, mark.X, plot.Top, mark.X, plot.Bottom);
            string zone = offset == TimeSpan.Zero ? "UTC" : "UTC" + (offset < TimeSpan.Zero ? "-" : "+") + offset.ToString(@"hh\:mm");
            string caption = string.Format("{0}  {1:d}  {2:HH:mm} {3}  {4:0.0} m", _Station.Name, shown, shown, zone, _Station.Height(CurrentUtc));
            g.DrawString(caption, Font, Brushes.Black, plot.Left, 2);
        }
    }
}
