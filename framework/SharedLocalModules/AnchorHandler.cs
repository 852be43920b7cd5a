using System;

namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>
    /// The waypoint the vessel is anchored at (Guid.Empty when not at anchor).
    /// </summary>
    public class AnchorHandler
    {
        private Guid _AnchorID;
        public Guid AnchorID
        {
            get { return _AnchorID; }
            set { _AnchorID = value; }
        }
    }
}
