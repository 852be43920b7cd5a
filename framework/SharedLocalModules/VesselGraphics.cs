namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>
    /// How the vessel is drawn: its symbol or heading/course lines (index of the boat shape).
    /// </summary>
    public enum VesselGraphics
    {
        Symbol,
        Lines
    }
}
