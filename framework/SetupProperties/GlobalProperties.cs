using Torrimex.Obdatra.Common;

namespace Torrimex.Obdatra.SetupProperties
{
    /// <summary>
    /// The navigation setup from App.config: phantom Loran display and its chain (GRI index) and TD pair.
    /// </summary>
    public class GlobalProperties
    {
        private static readonly GlobalProperties _Instance = new GlobalProperties();

        private GlobalProperties()
        {
        }

        public static GlobalProperties Instance
        {
            get { return _Instance; }
        }

        public bool NavigationPhantomLoran
        {
            get { return bool.Parse(AppSettingsHelper.Setting("NavigationPhantomLoran", "false")); }
        }

        public short NavigationGRIIndex
        {
            get { return short.Parse(AppSettingsHelper.Setting("NavigationGRIIndex", "0")); }
        }

        public string NavigationTDs
        {
            get { return AppSettingsHelper.Setting("NavigationTDs", "XY"); }
        }
    }
}
