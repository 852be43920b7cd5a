namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>
    /// Amount of chart objects drawn.
    /// </summary>
    public enum ChartDetail
    {
        Low,
        Medium,
        High,
        All
    }
}
