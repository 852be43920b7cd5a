/*
 * Bit flags marking a zone as an entry zone, a collision zone, both or neither.
 */
using System;

namespace Torrimex.Obdatra.SharedLocalModules
{
    [Flags]
    public enum ZoneFlags
    {
        None = 0,
        EntryZone = 1,
        CollisionZone = 2
    }
}
