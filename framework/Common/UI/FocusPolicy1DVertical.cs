using System;

namespace Torrimex.Obdatra.Common.UI
{
    public class FocusPolicy1DVertical
    {
        public FocusPolicy1DVertical() { }
    }
}
