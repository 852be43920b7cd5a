/*
 * Keeps named pages of keys and labels as child controls of one control, hidden except for the
 * page being shown, and lays out the shown page as a column of full-width rows. Adding to a page
 * creates the page on first use, and SetCurrentPanel chooses the current page. OpenSubpanel shows
 * an owner key with its adjusting keys until CloseSubpanel removes them and brings the current
 * page back. CurrentPanel is the open sub-panel if there is one, otherwise the current page; name
 * lookups search it first. Each added control records its focus into the CurrentPanel's LastFocus,
 * which InitFocus fills in when it is unset.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Torrimex.Obdatra.Common.UI
{
    /// <summary>
    /// The soft-key column: named panels of keys and labels, one shown at a time. A list, slider or up/down
    /// key shows its sub-panel in place of the current panel until it is done. A label is as tall as its text.
    /// </summary>
    public class SoftKeyMenu : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// This is the largest height a row can have; rows shrink below it when the page has more
        /// controls than fit.
        /// </summary>
        private const int KeyHeight = 60;
        private readonly List<SoftKeyPanel> _Panels = new List<SoftKeyPanel>();
        private SoftKeyPanel _Current;
        /// <summary>
        /// _Subpanel is non-null only while a sub-panel is open. _Shown is whichever page is
        /// currently visible and laid out.
        /// </summary>
        private SoftKeyPanel _Subpanel;
        private SoftKeyPanel _Shown;
        private bool _Available = true;

        public SoftKeyMenu()
        {
        }

        public SoftKeyPanel CurrentPanel
        {
            get { return _Subpanel != null ? _Subpanel : _Current; }
        }

        public bool HasSubpanel
        {
            get { return _Subpanel != null; }
        }

        /// <summary>An unavailable menu (application not available) takes no presses.</summary>
        public bool Available
        {
            get { return _Available; }
            // Disabling the control also stops its child keys from taking presses.
            set { _Available = value; Enabled = value; }
        }

        public void AddButton(string panelName, MultiButton button)
        {
            AddControl(panelName, button);
        }

        public void AddControl(string panelName, Control control)
        {
            SoftKeyPanel panel = Panel(panelName, true);
            panel.Controls.Add(control);
            Add(control);
            // Every control becomes a hidden child of the menu. If it was added to the page
            // already on screen, that page is shown again so the new control is laid out and made
            // visible.
            if (panel == _Shown)
                ShowPanel(panel);
        }

        public MultiButton GetButton(string panelName, string buttonName)
        {
            return GetControl(panelName, buttonName) as MultiButton;
        }

        /// <summary>Looks in the current panel first, then in all panels in their order.</summary>
        public MultiButton GetButton(string buttonName)
        {
            return GetControl(buttonName) as MultiButton;
        }

        public Control GetControl(string panelName, string controlName)
        {
            SoftKeyPanel panel = Panel(panelName, false);
            return panel == null ? null : Find(panel, controlName);
        }

        public Control GetControl(string controlName)
        {
            // The current page is searched first, then every page in the order it was created, and
            // the first control with the name wins.
            Control found = CurrentPanel == null ? null : Find(CurrentPanel, controlName);
            for (int i = 0; found == null && i < _Panels.Count; i++)
                found = Find(_Panels[i], controlName);
            return found;
        }

        /// <summary>The keys whose SettingID the regular expression matches.</summary>
        public MultiButton[] GetButtonsBySettingID(string settingIDPattern)
        {
            // A pattern that is not a valid regular expression throws ArgumentException here. Keys
            // that exist only in an open sub-panel are not searched.
            Regex pattern = new Regex(settingIDPattern);
            List<MultiButton> found = new List<MultiButton>();
            foreach (SoftKeyPanel panel in _Panels)
            {
                foreach (Control control in panel.Controls)
                {
                    MultiButton button = control as MultiButton;
                    if (button != null && button.SettingID != null && pattern.IsMatch(button.SettingID))
                        found.Add(button);
                }
            }
            return found.ToArray();
        }

        public void SetCurrentPanel(string panelName)
        {
            // An open sub-panel is dropped first, so the new page replaces it on screen.
            DropSubpanel();
            _Current = Panel(panelName, true);
            ShowPanel(_Current);
        }

        /// <summary>Makes sure the current panel has a key to give the focus to.</summary>
        public void InitFocus()
        {
            SoftKeyPanel panel = CurrentPanel;
            // A remembered focus key is kept only while it still belongs to the page. Otherwise
            // the page's first MultiButton is taken, or null if the page has none.
            if (panel == null || (panel.LastFocus != null && panel.Controls.Contains(panel.LastFocus)))
                return;
            panel.LastFocus = panel.Controls.Find(delegate(Control c) { return c is MultiButton; });
        }

        /// <summary>Shows the owner key with its adjusting keys in place of the current panel.</summary>
        internal void OpenSubpanel(MultiButton owner, MultiButton[] keys)
        {
            DropSubpanel();
            // The sub-panel is a new page named after the owner and is kept out of _Panels, so
            // lookups over all pages never reach its adjusting keys. The owner is already a child
            // of the menu, so only the adjusting keys go through Add.
            _Subpanel = new SoftKeyPanel(owner.Name);
            _Subpanel.Controls.Add(owner);
            foreach (MultiButton key in keys)
            {
                _Subpanel.Controls.Add(key);
                Add(key);
            }
            ShowPanel(_Subpanel);
        }

        internal void CloseSubpanel()
        {
            if (_Subpanel == null)
                return;
            DropSubpanel();
            ShowPanel(_Current);
        }

        private void DropSubpanel()
        {
            if (_Subpanel == null)
                return;
            // If focus is inside the menu, it moves to the owner key before the adjusting keys are
            // removed.
            if (ContainsFocus)
                _Subpanel.Controls[0].Focus();
            // Index 0 is the owner key, which stays a child of the menu; only the adjusting keys
            // are removed.
            for (int i = 1; i < _Subpanel.Controls.Count; i++)
                Controls.Remove(_Subpanel.Controls[i]);
            _Subpanel = null;
        }

        private void Add(Control control)
        {
            // Controls start hidden, and ShowPanel makes them visible only together with their
            // page.
            control.Visible = false;
            // A label's row height depends on its wrapped text, so a text change triggers a new
            // layout.
            if (control is Label)
                control.TextChanged += delegate { LayoutKeys(); };
            // Focus is recorded against whichever page is current when the focus arrives, which
            // may not be the page the control was added to.
            control.GotFocus += delegate
            {
                if (CurrentPanel != null)
                    CurrentPanel.LastFocus = control;
            };
            Controls.Add(control);
        }

        private SoftKeyPanel Panel(string name, bool create)
        {
            // Names are compared with ordinal string equality, and the first page with a matching
            // name is used.
            SoftKeyPanel panel = _Panels.Find(delegate(SoftKeyPanel p) { return p.Name == name; });
            if (panel == null && create)
            {
                panel = new SoftKeyPanel(name);
                _Panels.Add(panel);
            }
            return panel;
        }

        private static Control Find(SoftKeyPanel panel, string name)
        {
            return panel.Controls.Find(delegate(Control c) { return c.Name == name; });
        }

        private void ShowPanel(SoftKeyPanel panel)
        {
            SuspendLayout();
            // The previous page's controls are hidden before the new ones are shown.
            // Suspend/ResumeLayout batches all of this into a single layout pass.
            if (_Shown != null)
                foreach (Control control in _Shown.Controls)
                    control.Visible = false;
            _Shown = panel;
            LayoutKeys();
            foreach (Control control in panel.Controls)
                control.Visible = true;
            ResumeLayout();
        }

        private void LayoutKeys()
        {
            if (_Shown == null || _Shown.Controls.Count == 0)
                return;
            // Rows split the client height equally, capped at KeyHeight, with integer division
            // truncating. With 400 pixels and 8 controls each row gets min(60, 50) = 50; with 3
            // controls each gets 60.
            int height = Math.Min(KeyHeight, ClientSize.Height / _Shown.Controls.Count);
            int top = 0;
            foreach (Control control in _Shown.Controls)
            {
                int controlHeight = height;
                // A label gets at least the row height, and more if its wrapped text at full width
                // is taller. That pushes the rows below it down and can run them past the bottom.
                if (control is Label)
                    controlHeight = Math.Max(height, TextRenderer.MeasureText(control.Text, control.Font, new Size(ClientSize.Width, 0), TextFormatFlags.WordBreak).Height);
                control.SetBounds(0, top, ClientSize.Width, controlHeight);
                top += controlHeight;
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Row heights depend on ClientSize, so each resize triggers a new layout.
            LayoutKeys();
        }
    }
}
