using System.Drawing;
using Torrimex.Obdatra.SharedLocalModules;

namespace Torrimex.Obdatra.SharedUI
{
    /// <summary>
    /// The chart's colours by palette id (Pen) for the current chart palette (day, dusk, night) and its fonts by id (Font).
    /// </summary>
    public static class Palette
    {
        // Day colours (ARGB) by id.
        private static readonly uint[] _Day =
        {
            0xFF808080, 0xFFFF8C00, 0xFFC80078, 0xFFDC0000, 0xFF005AC8, 0xFF000000, 0xFF8C4600, 0xFF000000, 0xFF008C00,
            0xFF0000A0, 0xFF009696, 0x20000000, 0xFF000000, 0xFF404040, 0xFFFFFFFF, 0xFF000000, 0xFF000000, 0xA0FFFFFF,
            0xFF00C800, 0xFFFF0000, 0xFFFFC800, 0xFF000000, 0xFFFFFFE1, 0xFF808080, 0xFF00A000, 0xFFC80000, 0xFFE60000
        };

        private static readonly System.Drawing.Font[] _Fonts =
        {
            new System.Drawing.Font("Arial", 7f), new System.Drawing.Font("Arial", 8f), new System.Drawing.Font("Arial", 9f, FontStyle.Bold)
        };

        /// <summary>
        /// Number of palette ids.
        /// </summary>
        public static int Count
        {
            get { return _Day.Length; }
        }

        public static Color GetColor(int pen)
        {
            return Adjust(Color.FromArgb(unchecked((int)_Day[pen])));
        }

        public static System.Drawing.Font GetFont(int font)
        {
            return _Fonts[font];
        }

        /// <summary>
        /// A day colour as shown in the current chart palette: dimmed at dusk and night (reddish at night), dark ink made light.
        /// </summary>
        public static Color Adjust(Color day)
        {
            bool dark = day.GetBrightness() < 0.25f;
            switch (SharedModuleManager.ChartHandler.ChartPalette)
            {
                case ChartPalette.Dusk:
                    return dark ? Color.FromArgb(day.A, 200, 200, 200) : Color.FromArgb(day.A, day.R * 4 / 5, day.G * 4 / 5, day.B * 4 / 5);
                case ChartPalette.Night:
                    return dark ? Color.FromArgb(day.A, 140, 40, 30) : Color.FromArgb(day.A, day.R / 2, day.G / 3, day.B / 3);
                default:
                    return day;
            }
        }

        internal static System.Drawing.Pen NewPen(int pen, float width)
        {
            return new System.Drawing.Pen(GetColor(pen), width);
        }

        internal static System.Drawing.Brush NewBrush(int brush)
        {
            return new SolidBrush(GetColor(brush));
        }
    }
}
