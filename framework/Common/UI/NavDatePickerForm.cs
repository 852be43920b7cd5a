/*
 * Shows a month calendar limited to one selected day. Ok raises DateSelected with the chosen day
 * at the time of day of the date passed in, and Cancel raises EditFormClosed.
 */
using System;
using System.Windows.Forms;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Obdatra.Common.UI
{
    /// <summary>Picks a day: Ok reports it (at the time of day of the date given), Cancel closes.</summary>
    public class NavDatePickerForm : NavEditDialog
    {
        private readonly MonthCalendar _Calendar = new MonthCalendar();
        private readonly TimeSpan _TimeOfDay;

        public NavDatePickerForm(DateTime date) : base("_dialogDatePicker")
        {
            _TimeOfDay = date.TimeOfDay;
            _Calendar.MaxSelectionCount = 1;
            _Calendar.SetDate(date.Date);
            Body.Controls.Add(_Calendar);
            DialogTitle = LT.Get("Select Date");
        }

        public event DateSelectedDelegate DateSelected;

        private DateTime SelectedDate
        {
            // E.g. a starting time of 14:30 with any day picked gives that day at 14:30.
            get { return _Calendar.SelectionStart.Date + _TimeOfDay; }
        }

        /// <summary>
        /// AddKey adds to DialogMenu, so DialogMenu must be set before this runs; otherwise it is
        /// null.
        /// </summary>
        public override void SetupSoftKeyMenu()
        {
            // Ok only raises DateSelected and does not raise EditFormClosed.
            AddKey("btnOK", LT.Get("Ok"), delegate
            {
                if (DateSelected != null)
                    DateSelected(this, new DateSelectedEventArgs(SelectedDate));
            });
            AddKey("btnCancel", LT.Get("Cancel"), delegate { OnEditFormClosed(); });
        }
    }
}
