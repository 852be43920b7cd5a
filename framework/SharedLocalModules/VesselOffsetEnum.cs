namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>
    /// Where the vessel sits while the chart follows it: the centre, or offset back so that more is seen ahead.
    /// </summary>
    public enum VesselOffsetEnum
    {
        Center,
        Offset
    }
}
