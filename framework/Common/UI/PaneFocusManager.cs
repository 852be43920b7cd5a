using System;
using System.Windows.Forms;

namespace Torrimex.Obdatra.Common.UI
{
    public class PaneFocusManager
    {
        public void SetFocus(Control control) { }
        public void SetPolicy(FocusPolicy1DVertical policy) { }
        public void SetFocusableControls(bool flag, Control container) { }
    }
}
