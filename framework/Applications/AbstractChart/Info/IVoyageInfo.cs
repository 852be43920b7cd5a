/*
 * Write-only sink for a route, the underway and active flags, and SOG, COG and heading, plus an
 * UpdateVoyageInfo call.
 */
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;

namespace Torrimex.Obdatra.Applications.AbstractChart.Info
{
    public interface IVoyageInfo
    {
        void UpdateVoyageInfo();
        Route Route { set; }
        bool Underway { set; }
        Speed SOG { set; }
        Angle COG { set; }
        Angle Heading { set; }
        bool IsActive { set; }
    }
}
