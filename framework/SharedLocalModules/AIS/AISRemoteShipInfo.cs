using System;
using Torrimex.Obdatra.Geo;
using Torrimex.Toolkit.AbstractNavClasses;

namespace Torrimex.Obdatra.SharedLocalModules.AIS
{
    public class AISRemoteShipInfo
    {
        public string ID { get; }
        public GlobePoint? Position { get; }
    }
}
