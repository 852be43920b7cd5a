using System;

namespace Torrimex.Obdatra.SharedUI
{
    public enum FrameMode
    {
        Horizontal
    }
}
