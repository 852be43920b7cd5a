/*
 * Turns a pair of values into text for two stacked commit boxes and back again, as either a
 * GlobePoint or a TDPair. A commit in either box is raised again as this panel's Committed event,
 * with the panel as sender. The static Format methods produce the two strings the Texts setter
 * takes. The TryParse methods turn the two strings from the Texts getter back into a value.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Torrimex.Obdatra.Common.UnitConversion;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.Common.UI
{
    /// <summary>Two text boxes one above the other (latitude/longitude or the two TDs), with their text forms.</summary>
    internal sealed class PairBox : Panel
    {
        private readonly CommitTextBox _First = new CommitTextBox();
        private readonly CommitTextBox _Second = new CommitTextBox();

        public PairBox()
        {
            _First.Dock = DockStyle.Top;
            _Second.Dock = DockStyle.Top;
            // Both boxes dock to the top, and docking places a later-added control above earlier
            // ones, so adding _Second first leaves _First on top.
            Controls.Add(_Second);
            Controls.Add(_First);
            _First.Committed += OnCommitted;
            _Second.Committed += OnCommitted;
        }

        public event EventHandler Committed;

        public string[] Texts
        {
            get { return new string[] { _First.Text, _Second.Text }; }
            set
            {
                // The array needs at least two entries: value[0] goes to the upper box and
                // value[1] to the lower one.
                _First.Content = value[0];
                _Second.Content = value[1];
            }
        }

        private void OnCommitted(object sender, EventArgs e)
        {
            // Listeners get the pair panel as sender, so they do not need to know which inner box
            // committed.
            if (Committed != null)
                Committed(this, e);
        }

        public static string[] FormatPosition(GlobePoint position)
        {
            return new string[]
            {
                string.Format(NauticalFormatProvider.Instance, "{0:ns.Latitude}", position.LatDeg),
                string.Format(NauticalFormatProvider.Instance, "{0:ns.Longitude}", position.LonDeg)
            };
        }

        /// <summary>Reads degrees, minutes and seconds as given (e.g. 50°30.000'N, 50 30.5 S, -4.25).</summary>
        public static bool TryParsePosition(string[] texts, out GlobePoint position)
        {
            double lat, lon;
            // The non-short-circuit & runs both parses even when the first fails, so both out
            // values get assigned. Latitude beyond ±90 or longitude beyond ±180 fails, and a
            // failed parse gives GlobePoint.Zero.
            bool ok = TryParseAngle(texts[0], "S", 90, out lat) & TryParseAngle(texts[1], "W", 180, out lon);
            position = ok ? new GlobePoint(Angle.Deg(lat), Angle.Deg(lon)) : GlobePoint.Zero;
            return ok;
        }

        public static string[] FormatTDs(TDPair tds)
        {
            // A null pair shows as two empty boxes. Otherwise each TD is zero-padded to five
            // integer digits with one decimal, so 1234.56 shows as "01234.6".
            if (tds.IsNull)
                return new string[] { string.Empty, string.Empty };
            return new string[]
            {
                tds.TDa.ToString("00000.0", CultureInfo.InvariantCulture),
                tds.TDb.ToString("00000.0", CultureInfo.InvariantCulture)
            };
        }

        public static bool TryParseTDs(string[] texts, out TDPair tds)
        {
            double a, b;
            // Parsing uses invariant culture, so "1,5" and an empty box both fail. The & again
            // makes both parses run.
            bool ok = double.TryParse(texts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out a)
                & double.TryParse(texts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out b);
            tds = ok ? new TDPair(a, b) : new TDPair();
            return ok;
        }

        private static bool TryParseAngle(string text, string negative, double limit, out double degrees)
        {
            degrees = 0;
            // Only unsigned numbers are matched, each later one divided by 60 more than the one
            // before it. "50 30.5 S" gives 50 + 30.5/60 ≈ 50.508, and "50 30 15" gives 50 + 0.5 +
            // 15/3600. Text with no numbers, or with more than three, fails.
            MatchCollection numbers = Regex.Matches(text, @"\d+(\.\d+)?");
            if (numbers.Count == 0 || numbers.Count > 3)
                return false;
            double unit = 1;
            foreach (Match number in numbers)
            {
                degrees += double.Parse(number.Value, CultureInfo.InvariantCulture) / unit;
                unit *= 60;
            }
            string upper = text.Trim().ToUpperInvariant();
            // The sign comes from a leading minus or from the negative hemisphere letter anywhere
            // in the text, in either case. "-4.25" matches only 4.25 and is negated here.
            if (upper.StartsWith("-") || upper.Contains(negative))
                degrees = -degrees;
            return Math.Abs(degrees) <= limit;
        }
    }
}
