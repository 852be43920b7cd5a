using System.Windows.Forms;

namespace Torrimex.Obdatra.Common.UI
{
    /// <summary>A dialog showing one control of the application's (a text browser, a picture list, a tide diagram).</summary>
    public class NavGenericDialog : NavDialog
    {
        private Control _AppControl;

        public NavGenericDialog(string key) : base(key)
        {
        }

        /// <summary>Shows the control (any Control, e.g. an ITideDiagram implementation) in place of the one before.</summary>
        public void SetAppControl(object appControl)
        {
            if (_AppControl != null)
                Body.Controls.Remove(_AppControl);
            _AppControl = (Control)appControl;
            _AppControl.Dock = DockStyle.Fill;
            Body.Controls.Add(_AppControl);
        }

        public void DisposeAppControl()
        {
            if (_AppControl == null)
                return;
            Body.Controls.Remove(_AppControl);
            _AppControl.Dispose();
            _AppControl = null;
        }
    }
}
