using System;

namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public enum GainModeEnum
    {
        Auto = 1,
        Harbour = 2,
        Manual = 3,
        RangeRider = 4,
        Range_Rider = 4
    }
}
