namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>
    /// Kind of route (Temporary for a go-to, Standard otherwise) and the outcome of a route save (Waypoint, Passage, Error).
    /// </summary>
    public enum RouteType
    {
        Error,
        Temporary,
        Standard,
        Waypoint,
        Passage
    }
}
