namespace Torrimex.Obdatra.SharedLocalModules.AIS
{
    /// <summary>Safety message list order: newest first, or by sender (MMSI) then newest first.</summary>
    public enum AISMessageSort
    {
        Time,
        Source
    }
}
