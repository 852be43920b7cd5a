/*
 * Receives a measured range and bearings; cumulative marks a range summed over several legs.
 */
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.SharedUI.RangeBearing
{
    public interface IRangeBearingInfo
    {
        void SetRange(Distance range, bool cumulative);
        Angle BearingTo { set; }
        Angle BearingFrom { set; }
    }
}
