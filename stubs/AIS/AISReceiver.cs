// Stand-in for the AIS receiver (a device): delivers the ships and safety messages of AISTargets.txt to the AIS handler.
using System;
using System.Globalization;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.Stubs;

namespace Torrimex.Obdatra.SharedLocalModules.AIS
{
    public static class AISReceiver
    {
        public static void Start()
        {
            AISHandler handler = SharedModuleManager.AISHandler;
            foreach (string[] r in StubData.Records("AISTargets.txt"))
            {
                if (r[0] == "SHIP")
                {
                    handler.Update(new AISRemoteShipInfo(r[1], r[2], StubData.Position(r[3], r[4]),
                        Angle.Deg(StubData.Number(r[5])), Speed.Knots(StubData.Number(r[6]))));
                }
                else if (r[0] == "MSG")
                {
                    DateTime time = DateTime.Parse(r[2], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
                    handler.AddMessage(new AISSafetyMessage(int.Parse(r[1]), time, r[3]));
                }
            }
        }
    }
}
