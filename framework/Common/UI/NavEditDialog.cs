using System;

namespace Torrimex.Obdatra.Common.UI
{
    public class NavEditDialog : global::Torrimex.Obdatra.Common.UI.NavDialog
    {
        public event NavTextboxContentChangedEventHandler ContentChanged;
        public event EditFormClosedDelegate EditFormClosed;
    }
}
