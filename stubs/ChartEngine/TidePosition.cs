using System;

namespace Torrimex.Obdatra.SharedLocalModules
{
    public class TidePosition
    {
        public Guid ID { get; }
    }
}
