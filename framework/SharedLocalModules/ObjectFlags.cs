/*
 * Bit flags for objects; AllowCache is the single flag defined.
 */
using System;

namespace Torrimex.Obdatra.SharedLocalModules
{
    [Flags]
    public enum ObjectFlags
    {
        AllowCache = 1
    }
}
