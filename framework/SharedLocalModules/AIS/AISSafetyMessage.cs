using System;

namespace Torrimex.Obdatra.SharedLocalModules.AIS
{
    public class AISSafetyMessage
    {
        public int ID { get; }
    }
}
