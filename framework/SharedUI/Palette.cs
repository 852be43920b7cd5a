using System;
using System.Drawing;
using Pen = Torrimex.Obdatra.SharedUI.Pen;

namespace Torrimex.Obdatra.SharedUI
{
    public static class Palette
    {
        public static Color GetColor(Pen pen) { throw new NotImplementedException(); }
    }
}
