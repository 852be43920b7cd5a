using System;
using System.Drawing;
using Torrimex.Obdatra.SharedUI;
using Torrimex.Obdatra.UI;

namespace Torrimex.Obdatra.Theme
{
    public class ObdatraTheme
    {
        public string Name { get; }
        public Color GetColor(string key) { throw new NotImplementedException(); }
        public System.Drawing.Font GetFont(string key) { throw new NotImplementedException(); }
        public Size GetSize(ThemeSize size) { throw new NotImplementedException(); }
        public Point GetLocation(ThemeLocation location) { throw new NotImplementedException(); }
    }
}
