namespace Torrimex.Obdatra.SharedLocalModules.AIS
{
    /// <summary>Ship list order: by name, by MMSI, or nearest to the own vessel first.</summary>
    public enum AISDataSort
    {
        Name,
        MMSI,
        Range
    }
}
