using System;

namespace Torrimex.Obdatra.Common.UI
{
    public class DateSelectedEventArgs : System.EventArgs
    {
        public DateSelectedEventArgs(DateTime newDate)
        {
            NewDate = newDate;
        }

        public DateTime NewDate { get; private set; }
    }
}
