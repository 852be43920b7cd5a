using System;

namespace Torrimex.Obdatra.Common.UI
{
    public class DateSelectedEventArgs : System.EventArgs
    {
        public DateSelectedEventArgs(DateTime newDate)
        {
            _NewDate = newDate;
        }

        private readonly DateTime _NewDate;
        public DateTime NewDate
        {
            get { return _NewDate; }
        }
    }
}
