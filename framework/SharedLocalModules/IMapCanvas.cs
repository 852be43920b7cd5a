namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>
    /// A chart view as ChartHandler knows it.
    /// </summary>
    public interface IMapCanvas
    {
        string SettingsID { get; set; }
        string ViewName { get; }

        /// <summary>
        /// A setting of the canvas's settings id changed (memberName null: all of them).
        /// </summary>
        void SettingChanged(string memberName);
    }
}
