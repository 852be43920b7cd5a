using System;

namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public enum SeaModeEnum
    {
        Auto = 1,
        AutoOffshore = 1,
        Harbour = 2,
        AutoHarbor = 2,
        Manual = 3,
        RangeRider = 4,
        Range_Rider = 4
    }
}
