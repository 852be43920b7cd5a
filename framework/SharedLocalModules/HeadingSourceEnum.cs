using System;

namespace Torrimex.Obdatra.SharedLocalModules
{
    public enum HeadingSourceEnum
    {
        U = 0,
        S = 1,
        C = 2,
        R = 3
    }
}
