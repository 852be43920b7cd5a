using System;

namespace Torrimex.Obdatra.Common.UI
{
    public class ValueChangedEventArgs : System.EventArgs
    {
        public float NewValue { get; }
    }
}
