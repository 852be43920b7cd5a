// Stand-in for the radar's local settings file: the defaults of the radar features in simulate mode.
using System.Collections.Generic;

namespace Torrimex.Obdatra.SharedLocalModules
{
    public class RadarLocalSettingsLoader : System.IDisposable
    {
        private static readonly Dictionary<string, object> Defaults = new Dictionary<string, object>
        {
            { "TargetTrackingEnabledInSimulateMode", false },
            { "MonitorTargetsEnabledInSimulateMode", false },
            { "GainEnabledInSimulateMode", true },
            { "SeaClutterEnabledInSimulateMode", true },
            { "RainEnabledInSimulateMode", true }
        };

        public RadarLocalSettingsLoader() { }

        public object GetDefaultValue(string key)
        {
            return Defaults[key];
        }

        public void Dispose() { }
    }
}
