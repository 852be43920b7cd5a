using System;

namespace Torrimex.Obdatra.SharedLocalModules
{
    public class AnchorHandler
    {
        public Guid AnchorID { get; }
    }
}
