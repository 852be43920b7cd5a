using System;

namespace Torrimex.Obdatra.SharedUI
{
    public enum Pen
    {
        Gray,
        SelectedPen
    }
}
