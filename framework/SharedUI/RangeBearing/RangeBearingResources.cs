using System;

namespace Torrimex.Obdatra.SharedUI.RangeBearing
{
    public class RangeBearingResources
    {
        public static RangeBearingResources Instance { get; }
        public void SetPalette() { }
    }
}
