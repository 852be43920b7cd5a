using System;

namespace Torrimex.Obdatra.SharedUI
{
    public enum Font
    {
        GeneralPane
    }
}
