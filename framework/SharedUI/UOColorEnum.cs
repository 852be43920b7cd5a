using System;

namespace Torrimex.Obdatra.SharedUI
{
    public enum UOColorEnum
    {
        WarningZone
    }
}
