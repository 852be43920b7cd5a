using System;

namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>
    /// The waypoint the vessel is anchored at (Guid.Empty when not at anchor).
    /// </summary>
    public class AnchorHandler
    {
        public Guid AnchorID { get; set; }
    }
}
