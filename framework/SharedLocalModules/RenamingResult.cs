namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>
    /// Outcome of renaming a route, waypoint or track; the duplicate-name outcome has two spellings of one value.
    /// </summary>
    public enum RenamingResult
    {
        Renamed,
        DuplicatedName,
        ErrorDuplicateName = DuplicatedName,
        NotFound
    }
}
