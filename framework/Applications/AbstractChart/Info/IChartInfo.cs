/*
 * Write-only sink that the chart pushes its scale, azimuth, vessel mode, scale state and
 * orientation into for display.
 */
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;

namespace Torrimex.Obdatra.Applications.AbstractChart.Info
{
    public interface IChartInfo
    {
        int MapScale { set; }
        Angle ChartAzimuth { set; }
        bool ShowVesselMode { set; }
        ScaleState ScaleState { set; }
        Orientation ChartOrientation { set; }
    }
}
