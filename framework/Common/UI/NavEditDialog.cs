using System;

namespace Torrimex.Obdatra.Common.UI
{
    /// <summary>A dialog that edits one value: it reports the new content, or that it was closed without one.</summary>
    public class NavEditDialog : NavDialog
    {
        public NavEditDialog(string key) : base(key)
        {
        }

        public event NavTextboxContentChangedEventHandler ContentChanged;
        public event EditFormClosedDelegate EditFormClosed;

        protected void OnContentChanged(string content)
        {
            if (ContentChanged != null)
                ContentChanged(this, new NavTextboxContentChangedArgs(content));
        }

        protected void OnEditFormClosed()
        {
            if (EditFormClosed != null)
                EditFormClosed(this, EventArgs.Empty);
        }
    }
}
