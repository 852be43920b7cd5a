namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>
    /// The settings of one settings id whose changes reach every canvas of that id and are published;
    /// while not Enabled a change is only stored.
    /// </summary>
    public interface IChartSettingsDispatcher : Torrimex.Obdatra.SharedLocalModules.IChartSettings
    {
        bool Enabled { get; set; }
    }
}
