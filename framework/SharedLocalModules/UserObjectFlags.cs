/*
 * Bit flags for a waypoint, combined with | and tested through UserObject.OneOf.
 */
using System;

namespace Torrimex.Obdatra.SharedLocalModules
{
    [Flags]
    public enum UserObjectFlags
    {
        Movable = 1,
        UserHidden = 2,
        ShowName = 4,
        ShowDepth = 8,
        ShowTemperature = 16,
        AddToCurrentRoute = 32,
        UserShared = 64,
        Shared = 128,
        Editable = 256,
        Deletable = 512,
        Draggable = 1024,
        MOB = 2048,
        NoWaypoint = 4096,
        DisplayName = ShowName,
        /// <summary>
        /// An alias for ShowDepth | ShowTemperature (24), so setting it sets both bits.
        /// </summary>
        DisplayTdsSeqNo = ShowDepth | ShowTemperature,
        NonModifiable = 32768
    }
}
