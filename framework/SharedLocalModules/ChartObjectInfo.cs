using System;
using System.Drawing;

namespace Torrimex.Obdatra.SharedLocalModules
{
    public class ChartObjectInfo
    {
        public string LongInfo { get; }
        public Bitmap[] Pictures { get; }
    }
}
