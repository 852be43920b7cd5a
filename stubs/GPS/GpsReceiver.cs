// Stand-in for the GPS (a device): replays the NMEA file named by the setting GpsReplayFile through the voyage handler.
using System.Configuration;

namespace Torrimex.Obdatra.SharedLocalModules
{
    public static class GpsReceiver
    {
        public static void Start()
        {
            string file = ConfigurationManager.AppSettings["GpsReplayFile"];
            if (file == null)
            {
                return;
            }
            VoyageHandler voyage = SharedModuleManager.VoyageHandler;
            voyage.NMEAFile = file;
            voyage.PositionGenerator = true;
        }
    }
}
