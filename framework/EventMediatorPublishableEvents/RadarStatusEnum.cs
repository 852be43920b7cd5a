namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    /// <summary>
    /// Names from several radar interfaces; names of one state share its value. The order of the
    /// aliases of 2 is such that Enum.GetName returns "Transmit" (the radar on/off button's value).
    /// </summary>
    public enum RadarStatusEnum
    {
        Off = 0,
        StandBy = 1,
        Transmitting = 2,
        RSTAT_Active = 2,
        RADAR_ACTIVE = 2,
        Transmit = 2,
        RADAR_ACTIVE_NO_WARNINGS = 2,
        Simulate = 3,
        RSTAT_Started = 4,
        FAILED_TO_POWER_UP = 5,
        RADAR_NOT_AVAILABLE = 6
    }
}
