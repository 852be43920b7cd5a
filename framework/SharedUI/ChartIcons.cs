using System;
using System.Collections.Generic;
using System.Drawing;

namespace Torrimex.Obdatra.SharedUI
{
    /// <summary>
    /// The waypoint icons by key: plain placeholder figures drawn in code (one per key) in the asked colour (cached per key and colour).
    /// </summary>
    public class ChartIcons
    {
        public const int Size = 16;
        public const string DefaultKey = "Waypoint";

        private static readonly ChartIcons _Instance = new ChartIcons();
        private static readonly string[] _Keys = { DefaultKey, "Anchor", "Fish", "Wreck", "Danger", "Buoy", "Diver", "MOB" };

        private readonly Dictionary<string, Image> _Cache = new Dictionary<string, Image>();

        public static ChartIcons Instance
        {
            get { return _Instance; }
        }

        /// <summary>
        /// The icon of the key (unknown or empty keys give the default icon) in the colour.
        /// </summary>
        public Image Get(string imageID, Color color)
        {
            int figure = Math.Max(0, Array.IndexOf(_Keys, imageID));
            string cacheKey = _Keys[figure] + "/" + color.ToArgb();
            Image image;
            if (!_Cache.TryGetValue(cacheKey, out image))
            {
                image = Draw(figure, color);
                _Cache[cacheKey] = image;
            }
            return image;
        }

        public KeyValuePair<string, Image>[] GetChartIconInfoArray()
        {
            KeyValuePair<string, Image>[] icons = new KeyValuePair<string, Image>[_Keys.Length];
            for (int i = 0; i < _Keys.Length; i++)
            {
                icons[i] = new KeyValuePair<string, Image>(_Keys[i], Get(_Keys[i], Color.Black));
            }
            return icons;
        }

        /// <summary>
        /// Figure 0 is a ring, figure n a regular polygon of n + 2 corners.
        /// </summary>
        private static Image Draw(int figure, Color color)
        {
            Bitmap bitmap = new Bitmap(Size, Size);
            int corners = figure == 0 ? 24 : figure + 2;
            PointF[] outline = new PointF[corners];
            for (int i = 0; i < corners; i++)
            {
                double a = 2 * Math.PI * i / corners;
                outline[i] = new PointF((float)(Size / 2.0 + 6 * Math.Sin(a)), (float)(Size / 2.0 - 6 * Math.Cos(a)));
            }
            using (Graphics g = Graphics.FromImage(bitmap))
            using (System.Drawing.Pen pen = new System.Drawing.Pen(color, 2))
            {
                g.DrawPolygon(pen, outline);
            }
            return bitmap;
        }
    }
}
