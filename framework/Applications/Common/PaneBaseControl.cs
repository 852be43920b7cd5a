using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.Theme;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Obdatra.Applications.Common
{
    /// <summary>
    /// A pane of an application: its contents in pnlPane, its soft-key menu in the column at the right
    /// (pnlMenus), a thin border that shows when the pane is active, and its dialogs. Dialogs are
    /// registered by key and opened onto a stack; they show over the pane and only the top one is visible.
    /// Messages are dialogs of their own on the same stack.
    /// </summary>
    public class PaneBaseControl : System.Windows.Forms.UserControl
    {
        private const int BorderWidth = 4;

        private readonly Dictionary<string, NavDialog> _Dialogs = new Dictionary<string, NavDialog>();
        private readonly List<NavDialog> _Stack = new List<NavDialog>();
        private bool _BorderVisible;
        private ControllerBase _Controller;
        private string _PaneSubType;
        private bool _Available;

        protected Panel pnlPane;
        public ObdatraPanel pnlMenus;
        protected Panel pnlBorderLeft;
        protected Panel pnlBorderRight;
        protected Panel pnlBorderTop;
        protected Panel pnlBorderBottom;
        protected HelpProvider _HelpProvider;
        protected SoftKeyMenu _ApplicationMenu;
        protected PaneFocusManager _PaneFocusManager;
        protected ObdatraTheme _currentTheme;

        public PaneBaseControl()
        {
            pnlPane = new Panel();
            pnlMenus = new ObdatraPanel();
            pnlBorderLeft = new Panel();
            pnlBorderRight = new Panel();
            pnlBorderTop = new Panel();
            pnlBorderBottom = new Panel();
            _HelpProvider = new HelpProvider();
            _PaneFocusManager = new PaneFocusManager();
            _currentTheme = ObdatraTheme.Bright;
            Available = true;

            SuspendLayout();
            pnlPane.Dock = DockStyle.Fill;
            pnlPane.Padding = new Padding(BorderWidth, BorderWidth, BorderWidth + NavDialog.MenuWidth, BorderWidth);
            pnlPane.Controls.AddRange(new Control[] { pnlMenus, pnlBorderLeft, pnlBorderRight, pnlBorderTop, pnlBorderBottom });
            foreach (Panel border in new Panel[] { pnlBorderLeft, pnlBorderRight, pnlBorderTop, pnlBorderBottom })
                border.MouseEnter += delegate { MouseEnteredBorder(); };
            pnlPane.Layout += delegate { LayoutFrame(); };
            Controls.Add(pnlPane);
            ResumeLayout(false);
        }

        #region Properties

        public SoftKeyMenu ApplicationMenu
        {
            get { return _ApplicationMenu; }
            set
            {
                pnlMenus.Controls.Clear();
                _ApplicationMenu = value;
                if (value != null)
                {
                    value.Dock = DockStyle.Fill;
                    pnlMenus.Controls.Add(value);
                }
            }
        }

        public ControllerBase Controller
        {
            get { return _Controller; }
            set { _Controller = value; }
        }

        public ObdatraTheme CurrentTheme
        {
            get { return _currentTheme; }
        }

        /// <summary>Where dialogs go: inside the border, over the contents and the soft-key column.</summary>
        public Point DialogLocation
        {
            get { return DialogArea.Location; }
        }

        public bool HasOpenDialogs
        {
            get { return _Stack.Count > 0; }
        }

        public int OpenDialogCount
        {
            get { return _Stack.Count; }
        }

        public NavDialog TopDialog
        {
            get { return _Stack.Count == 0 ? null : _Stack[_Stack.Count - 1]; }
        }

        public string PaneSubType
        {
            get { return _PaneSubType; }
            set { _PaneSubType = value; }
        }

        /// <summary>False when the application could not serve the pane fully (e.g. its server is offline).</summary>
        public bool Available
        {
            get { return _Available; }
            internal set { _Available = value; }
        }

        /// <summary>True while the pane is the active one (its border shows).</summary>
        public bool BorderVisible
        {
            get { return _BorderVisible; }
        }

        public virtual bool CacheThisPane
        {
            get { return true; }
        }

        private Rectangle DialogArea
        {
            get
            {
                Size s = pnlPane.ClientSize;
                return new Rectangle(BorderWidth, BorderWidth, s.Width - 2 * BorderWidth, s.Height - 2 * BorderWidth);
            }
        }

        #endregion

        #region Dialogs

        /// <summary>
        /// Makes the dialog known by its key (a dialog registered before under the key, and not open, is
        /// disposed). A dialog not given a place of its own fills the pane's dialog area.
        /// </summary>
        public void RegisterDialog(NavDialog dialog)
        {
            NavDialog old;
            if (_Dialogs.TryGetValue(dialog.Key, out old) && old != dialog && !_Stack.Contains(old))
                old.Dispose();
            _Dialogs[dialog.Key] = dialog;
            AddDialog(dialog);
        }

        /// <summary>Shows the registered dialog on top of the open ones (moving it up if it is open already).</summary>
        public void OpenDialog(string key)
        {
            Push(_Dialogs[key]);
        }

        public void CloseDialog()
        {
            RemoveDialog(TopDialog);
        }

        /// <summary>Closes the top dialog; with last, closes them all and returns to the application.</summary>
        public void CloseDialog(bool last)
        {
            if (last)
                CloseAllDialogs();
            else
                RemoveDialog(TopDialog);
        }

        public void CloseAllDialogs()
        {
            foreach (NavDialog dialog in _Stack)
            {
                dialog.Hide();
                DiscardIfMessage(dialog);
            }
            _Stack.Clear();
            FocusKeys();
        }

        public bool IsDialogOnStack(string key)
        {
            return _Stack.Exists(delegate(NavDialog d) { return d.Key == key; });
        }

        public bool IsDialogOnTop(string key)
        {
            return TopDialog != null && TopDialog.Key == key;
        }

        public NavDialog GetNavDialog(string key)
        {
            NavDialog dialog;
            return _Dialogs.TryGetValue(key, out dialog) ? dialog : null;
        }

        public void ShowMessage(string message, string title, string button1, string button2)
        {
            ShowMessage(message, title, button1, button2, null);
        }

        /// <summary>Shows a message on top of the dialogs; the button pressed closes it, then goes to the response.</summary>
        public void ShowMessage(string message, string title, string button1, string button2, NavMessageResponseDelegate response)
        {
            NavMessageDialog dialog = new NavMessageDialog(message, title, button1, button2);
            dialog.Answered += delegate(object sender, NavMessageResponseEventArgs e)
            {
                RemoveDialog(dialog);
                if (response != null)
                    response(sender, e);
            };
            AddDialog(dialog);
            Push(dialog);
        }

        public void ShowMessageReturn(string message, string title)
        {
            ShowMessage(message, title, LT.Get("Return"), null);
        }

        private void AddDialog(NavDialog dialog)
        {
            dialog.CurrentTheme = _currentTheme;
            if (dialog.Location.IsEmpty)
            {
                dialog.FillsPane = true;
                dialog.Bounds = DialogArea;
            }
            pnlPane.Controls.Add(dialog);
        }

        private void Push(NavDialog dialog)
        {
            NavDialog covered = TopDialog;
            if (covered != null && covered != dialog)
                covered.Hide();
            _Stack.Remove(dialog);
            _Stack.Add(dialog);
            dialog.Show();
            dialog.BringToFront();
            FocusKeys();
        }

        private void RemoveDialog(NavDialog dialog)
        {
            int index = _Stack.IndexOf(dialog);
            if (index < 0)
                return;
            _Stack.RemoveAt(index);
            dialog.Hide();
            DiscardIfMessage(dialog);
            if (index == _Stack.Count && TopDialog != null)
            {
                TopDialog.Show();
                TopDialog.BringToFront();
            }
            FocusKeys();
        }

        /// <summary>A dialog that is not registered (a message) is disposed once closed.</summary>
        private void DiscardIfMessage(NavDialog dialog)
        {
            if (GetNavDialog(dialog.Key) == dialog)
                return;
            pnlPane.Controls.Remove(dialog);
            if (IsHandleCreated)
                BeginInvoke(new MethodInvoker(dialog.Dispose));
            else
                dialog.Dispose();
        }

        /// <summary>The top dialog's keys take the presses and the focus, else the application's; a pane that lost the focus gets it back on their last focused key.</summary>
        private void FocusKeys()
        {
            pnlMenus.Enabled = _Stack.Count == 0;
            if (_ApplicationMenu == null)
                return;
            SetFocusableControls();
            SoftKeyMenu menu = TopDialog != null ? TopDialog.DialogMenu : _ApplicationMenu;
            if (!ContainsFocus && menu != null)
            {
                menu.InitFocus();
                if (menu.CurrentPanel != null)
                    _PaneFocusManager.SetFocus(menu.CurrentPanel.LastFocus);
            }
        }

        #endregion

        #region Layout and theme

        private void LayoutFrame()
        {
            Size s = pnlPane.ClientSize;
            pnlBorderLeft.SetBounds(0, 0, BorderWidth, s.Height);
            pnlBorderRight.SetBounds(s.Width - BorderWidth, 0, BorderWidth, s.Height);
            pnlBorderTop.SetBounds(0, 0, s.Width, BorderWidth);
            pnlBorderBottom.SetBounds(0, s.Height - BorderWidth, s.Width, BorderWidth);
            pnlMenus.SetBounds(s.Width - BorderWidth - NavDialog.MenuWidth, BorderWidth, NavDialog.MenuWidth, s.Height - 2 * BorderWidth);
            foreach (Control control in pnlPane.Controls)
            {
                NavDialog dialog = control as NavDialog;
                if (dialog != null && dialog.FillsPane)
                    dialog.Bounds = DialogArea;
            }
        }

        /// <summary>Changes the pane's theme (its dialogs' too).</summary>
        public void SetTheme(ObdatraTheme theme)
        {
            _currentTheme = theme;
            foreach (NavDialog dialog in _Dialogs.Values)
                dialog.CurrentTheme = theme;
            foreach (NavDialog dialog in _Stack)
                dialog.CurrentTheme = theme;
            RefreshTheme();
        }

        protected virtual void RefreshTheme()
        {
            BackColor = _currentTheme.GetColor("PaneBackColor");
            pnlPane.BackColor = BackColor;
            ShowBorder();
        }

        private void ShowBorder()
        {
            Color color = _currentTheme.GetColor(_BorderVisible ? "PaneActiveBorderColor" : "PaneBorderColor");
            pnlBorderLeft.BackColor = pnlBorderRight.BackColor = pnlBorderTop.BackColor = pnlBorderBottom.BackColor = color;
        }

        #endregion

        #region Activation, focus and keys

        public virtual void ActivatePane()
        {
            _BorderVisible = true;
            ShowBorder();
            FocusKeys();
        }

        public virtual void DeactivatePane()
        {
            _BorderVisible = false;
            ShowBorder();
        }

        /// <summary>The keys of the top dialog, or else of the application menu, take the focus.</summary>
        protected virtual void SetFocusableControls()
        {
            NavDialog top = TopDialog;
            _PaneFocusManager.SetFocusableControls(true, top != null ? top.DialogMenu : _ApplicationMenu);
        }

        /// <summary>+/- keys; true when handled (an open dialog takes them from the pane's contents).</summary>
        public virtual bool ZoomEvent(Keys keyCode)
        {
            return HasOpenDialogs;
        }

        /// <summary>Arrow keys; true when handled (an open dialog takes them from the pane's contents).</summary>
        public virtual bool PanEvent(Keys keyCode)
        {
            return HasOpenDialogs;
        }

        public virtual void PanEventEnd()
        {
        }

        /// <summary>Application keys (PageUp/PageDown/Home/End); true when handled.</summary>
        public virtual bool AppKey(Keys keyCode)
        {
            return HasOpenDialogs;
        }

        public virtual void AppUIModeChanged(UIMode newMode)
        {
        }

        protected virtual void MouseEnteredBorder()
        {
        }

        protected virtual bool ShowsMainMenu()
        {
            return true;
        }

        #endregion

        #region Notifications from the shell

        public virtual void EndProcessing()
        {
        }

        public virtual void PaneHasResized()
        {
        }

        public virtual void ShowTestValuesInputform()
        {
        }

        public virtual void NotifyDisplay()
        {
        }

        public virtual void NotifyAlarms()
        {
        }

        public virtual void ShowBoat()
        {
        }

        public virtual void NotifyEventMark()
        {
        }

        public virtual void NotifyMOB()
        {
        }

        /// <summary>Lets go of what the pane refers to, after it is disposed.</summary>
        public virtual void Cleanup()
        {
            _Stack.Clear();
            _Dialogs.Clear();
            _ApplicationMenu = null;
            Controller = null;
        }

        public virtual Canvas GetCanvas()
        {
            return null;
        }

        #endregion
    }
}
