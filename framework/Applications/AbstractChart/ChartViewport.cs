using System;

namespace Torrimex.Obdatra.Applications.AbstractChart
{
    public class ChartViewport
    {
        public bool Browsing { get; set; }
        public void NotifyBrowsing() { }
    }
}
