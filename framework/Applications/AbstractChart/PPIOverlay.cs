using System;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;

namespace Torrimex.Obdatra.Applications.AbstractChart
{
    /// <summary>
    /// The radar picture over the chart: its opacity, the chart azimuth it is turned to, its palette and
    /// its peak-hold buffers (the picture itself comes from the radar, which is not part of this program).
    /// </summary>
    public class PPIOverlay
    {
        private const int Spokes = 2048;

        private readonly PeakBuffers _Peaks = new PeakBuffers();

        public Angle CanvasAzimuth { get; set; }
        public byte Alpha { get; set; }
        public ChartPalette Palette { get; set; }

        public object PeakBufferController
        {
            get { return _Peaks; }
        }

        public void ClearBuffers()
        {
            Array.Clear(_Peaks.Peaks, 0, Spokes);
        }

        public class PeakBuffers
        {
            public byte[] Peaks { get; } = new byte[Spokes];
        }
    }
}
