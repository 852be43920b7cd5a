using System;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.Applications.AbstractChart
{
    public class PPIOverlay
    {
        public Angle CanvasAzimuth { get; set; }
        public byte Alpha { get; set; }
        public object PeakBufferController { get; }
        public void ClearBuffers() { }
    }
}
