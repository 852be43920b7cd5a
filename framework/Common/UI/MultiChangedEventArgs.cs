using System;

namespace Torrimex.Obdatra.Common.UI
{
    public class MultiChangedEventArgs : System.EventArgs
    {
        public MultiButton EventTemplate { get; }
    }
}
