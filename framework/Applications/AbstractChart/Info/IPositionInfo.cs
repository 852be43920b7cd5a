/*
 * Sink the chart writes the globe context and the reference, cursor and vessel positions into;
 * only CoordinateSystem can also be read.
 */
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.Applications.AbstractChart.Info
{
    public interface IPositionInfo
    {
        IGlobeContext GlobeContext { set; }
        GlobePoint ReferencePosition { set; }
        bool CursorVisible { set; }
        GlobePoint CursorPosition { set; }
        GlobePoint VesselPosition { set; }
        CoordinateSystemEnum CoordinateSystem { get; set; }
    }
}
