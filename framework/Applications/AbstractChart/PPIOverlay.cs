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

        private Angle _CanvasAzimuth;
        public Angle CanvasAzimuth
        {
            get { return _CanvasAzimuth; }
            set { _CanvasAzimuth = value; }
        }

        private byte _Alpha;
        public byte Alpha
        {
            get { return _Alpha; }
            set { _Alpha = value; }
        }

        private ChartPalette _Palette;
        public ChartPalette Palette
        {
            get { return _Palette; }
            set { _Palette = value; }
        }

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
            private readonly byte[] _Peaks = new byte[Spokes];
            public byte[] Peaks
            {
                get { return _Peaks; }
            }
        }
    }
}
