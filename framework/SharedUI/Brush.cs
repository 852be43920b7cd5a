using System;

namespace Torrimex.Obdatra.SharedUI
{
    public enum Brush
    {
        None
    }
}
