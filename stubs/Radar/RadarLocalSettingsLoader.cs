using System;

namespace Torrimex.Obdatra.SharedLocalModules
{
    public class RadarLocalSettingsLoader : System.IDisposable
    {
        public RadarLocalSettingsLoader() { }
        public object GetDefaultValue(string key) { throw new NotImplementedException(); }
        public void Dispose() { }
    }
}
