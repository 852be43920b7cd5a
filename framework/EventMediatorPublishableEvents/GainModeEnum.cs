namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    /// <summary>
    /// The radar's gain mode byte: 1 auto (normal), 2 auto (harbour), 3 manual, 4 range rider.
    /// Enum.GetName returns "Range_Rider" for 4 (the gain mode button's "Range Rider").
    /// </summary>
    public enum GainModeEnum
    {
        Auto = 1,
        Harbour = 2,
        Manual = 3,
        Range_Rider = 4,
        RangeRider = 4
    }
}
