using System;

namespace Torrimex.Obdatra.SharedLocalModules
{
    [Flags]
    public enum ZoneFlags
    {
        None = 1,
        EntryZone = 2,
        CollisionZone = 4
    }
}
