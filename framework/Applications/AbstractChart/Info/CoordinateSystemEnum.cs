/*
 * Ways to show a position; LatLon and Lat_Lon share the value 0.
 */
namespace Torrimex.Obdatra.Applications.AbstractChart.Info
{
    public enum CoordinateSystemEnum
    {
        LatLon = 0,
        Lat_Lon = 0,
        XY = 1,
        RBVessel = 2,
        RBWaypoint = 3,
        RBMarker = 4
    }
}
