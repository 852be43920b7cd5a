using System;

namespace Torrimex.Obdatra.SharedUI
{
    public class TrackResources
    {
        public static TrackResources Instance { get; }
        public void SetPalette() { }
    }
}
