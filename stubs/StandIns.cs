// Starts the device stand-ins (AIS receiver, GPS) the way the installed devices start feeding data.
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.SharedLocalModules.AIS;

namespace Torrimex.Obdatra
{
    public static class StandIns
    {
        public static void Start()
        {
            AISReceiver.Start();
            GpsReceiver.Start();
        }
    }
}
