using System;

namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public enum RadarStatusEnum
    {
        Off,
        StandBy,
        Transmit,
        Transmitting,
        Simulate,
        RSTAT_Started,
        RSTAT_Active,
        FAILED_TO_POWER_UP,
        RADAR_NOT_AVAILABLE,
        RADAR_ACTIVE,
        RADAR_ACTIVE_NO_WARNINGS
    }
}
