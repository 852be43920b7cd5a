using System;

namespace Torrimex.Obdatra.SharedLocalModules
{
    public class ChartHandler
    {
        public bool Available { get; }
        public object Implementation { get; }
        public string ActiveViewName { get; set; }
        public ChartPalette ChartPalette { get; set; }
        public IMapCanvas ActiveCanvas() { throw new NotImplementedException(); }
        public void Attach(IMapCanvas canvas, string settingsID) { }
        public void Detach(IMapCanvas canvas) { }
        public IChartSettings Settings(string settingsID) { throw new NotImplementedException(); }
        public IChartSettingsDispatcher Dispatcher(string settingsID) { throw new NotImplementedException(); }
        public void LoadGlobalSettings(string settingsID) { }
        public ChartHandler.VADInfo[] GetSupplementaryDatabases() { throw new NotImplementedException(); }
        public void SetLayerEnabled(int vadID, bool enabled) { }
        public void Suspend() { }
        public void Resume() { }
        public class VADInfo
        {
            public int ID { get; }
            public bool Enabled { get; }
            public string Description { get; }
        }
    }
}
