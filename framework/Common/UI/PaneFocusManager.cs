using System.Collections.Generic;
using System.Windows.Forms;

namespace Torrimex.Obdatra.Common.UI
{
    /// <summary>
    /// Which keys of a pane take the keyboard focus: those of one soft-key menu (the application's, or the
    /// top dialog's), in the order of the focus policy.
    /// </summary>
    public class PaneFocusManager
    {
        private readonly List<Control> _Focusable = new List<Control>();
        private FocusPolicy1DVertical _Policy = new FocusPolicy1DVertical();

        public void SetPolicy(FocusPolicy1DVertical policy)
        {
            _Policy = policy;
        }

        /// <summary>The keys in the container become the focusable ones (or, with focusable false, none do).</summary>
        public void SetFocusableControls(bool focusable, Control container)
        {
            foreach (Control c in _Focusable)
                c.TabStop = false;
            _Focusable.Clear();
            if (!focusable || container == null)
                return;
            List<Control> keys = new List<Control>();
            foreach (Control c in container.Controls)
            {
                if (c is MultiButton)
                    keys.Add(c);
            }
            _Focusable.AddRange(_Policy.Order(keys));
            for (int i = 0; i < _Focusable.Count; i++)
            {
                _Focusable[i].TabStop = true;
                _Focusable[i].TabIndex = i;
            }
        }

        public void SetFocus(Control control)
        {
            if (control != null && control.CanFocus)
                control.Focus();
        }
    }
}
