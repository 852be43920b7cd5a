/*
 * Radar modes numbered 1 and 2; default(RadarModeEnum) is 0, which has no name.
 */
namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public enum RadarModeEnum
    {
        RMode_Normal = 1,
        RMode_SAM = 2
    }
}
