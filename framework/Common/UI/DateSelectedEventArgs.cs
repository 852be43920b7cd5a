using System;

namespace Torrimex.Obdatra.Common.UI
{
    public class DateSelectedEventArgs : System.EventArgs
    {
        public DateTime NewDate { get; }
    }
}
