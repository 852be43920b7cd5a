using System;

namespace Torrimex.Obdatra.Common.UI
{
    public class NavMessageResponseEventArgs : System.EventArgs
    {
        public bool Confirmed { get; }
        public string Response { get; }
    }
}
