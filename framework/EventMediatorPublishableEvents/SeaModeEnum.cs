namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    /// <summary>
    /// The radar's sea clutter mode byte: 1 auto (normal), 2 auto (harbour), 3 manual, 4 range rider.
    /// The order of the aliases is such that Enum.GetName returns the underscored names, whose
    /// '_' -> ' ' form is the sea mode button's value ("Auto Offshore", "Auto Harbor", "Range Rider").
    /// </summary>
    public enum SeaModeEnum
    {
        AutoOffshore = 1,
        Auto_Offshore = 1,
        Auto = 1,
        AutoHarbor = 2,
        Auto_Harbor = 2,
        Harbour = 2,
        Manual = 3,
        Range_Rider = 4,
        RangeRider = 4
    }
}
