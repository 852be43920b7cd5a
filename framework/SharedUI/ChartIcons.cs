using System;
using System.Collections.Generic;
using System.Drawing;

namespace Torrimex.Obdatra.SharedUI
{
    public class ChartIcons
    {
        public static ChartIcons Instance { get; }
        public Image Get(string imageID, Color color) { throw new NotImplementedException(); }
        public KeyValuePair<string, Image>[] GetChartIconInfoArray() { throw new NotImplementedException(); }
    }
}
