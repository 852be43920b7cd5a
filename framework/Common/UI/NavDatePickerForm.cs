using System;

namespace Torrimex.Obdatra.Common.UI
{
    public class NavDatePickerForm : global::Torrimex.Obdatra.Common.UI.NavEditDialog
    {
        public NavDatePickerForm(DateTime date) { }
        public event DateSelectedDelegate DateSelected;
    }
}
