using System;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Obdatra.Theme;

namespace Torrimex.Obdatra.Common.UI
{
    /// <summary>
    /// A dialog shown inside a pane (over its chart and soft keys): a title line, the dialog's own
    /// soft-key column at its right and its contents in Body. The pane keeps it on its dialog stack by Key.
    /// </summary>
    public class NavDialog : System.Windows.Forms.Form
    {
        public const int MenuWidth = 112;
        protected const string MenuPanel = "MainPanel";

        private readonly Label _Title = new Label();
        private readonly Panel _MenuHost = new Panel();
        private SoftKeyMenu _DialogMenu;
        private ObdatraTheme _CurrentTheme;

        public NavDialog(string key)
        {
            _Key = key;
            TopLevel = false;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            _Body = new Panel();
            Body.Dock = DockStyle.Fill;
            _Title.Dock = DockStyle.Top;
            _Title.Height = 28;
            _Title.TextAlign = ContentAlignment.MiddleLeft;
            _MenuHost.Dock = DockStyle.Right;
            _MenuHost.Width = MenuWidth;
            Controls.Add(Body);
            Controls.Add(_Title);
            Controls.Add(_MenuHost);
            CurrentTheme = ObdatraTheme.Bright;
        }

        private readonly string _Key;
        public string Key
        {
            get { return _Key; }
        }

        private Guid _ID;
        public Guid ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        private bool _FillsPane;
        /// <summary>The pane sizes and places this dialog (it was given no place of its own).</summary>
        internal bool FillsPane
        {
            get { return _FillsPane; }
            set { _FillsPane = value; }
        }

        private readonly Panel _Body;
        protected Panel Body
        {
            get { return _Body; }
        }

        public SoftKeyMenu DialogMenu
        {
            get { return _DialogMenu; }
            set
            {
                _MenuHost.Controls.Clear();
                _DialogMenu = value;
                if (value != null)
                {
                    value.Dock = DockStyle.Fill;
                    _MenuHost.Controls.Add(value);
                }
            }
        }

        public string DialogTitle
        {
            get { return _Title.Text; }
            set { _Title.Text = value; }
        }

        public ObdatraTheme CurrentTheme
        {
            get { return _CurrentTheme; }
            set
            {
                _CurrentTheme = value;
                ApplyTheme(value);
            }
        }

        /// <summary>Puts the dialog's own keys on its DialogMenu (dialogs whose menu is not built from the menu data).</summary>
        public virtual void SetupSoftKeyMenu()
        {
        }

        protected MultiButton AddKey(string name, string caption, MultiChangedEventHandler pressed)
        {
            MultiButton key = new MultiButton(name, caption);
            key.MultiChanged += pressed;
            DialogMenu.AddButton(MenuPanel, key);
            DialogMenu.SetCurrentPanel(MenuPanel);
            return key;
        }

        /// <summary>Adds a row (its title at the left, the field filling the rest) below the rows added before.</summary>
        protected Label AddField(Control field, int height)
        {
            Panel row = new Panel();
            row.Dock = DockStyle.Top;
            row.Height = height;
            Label title = new Label();
            title.Dock = DockStyle.Left;
            title.Width = 140;
            field.Dock = DockStyle.Fill;
            row.Controls.Add(field);
            row.Controls.Add(title);
            Body.Controls.Add(row);
            row.BringToFront();
            foreach (Control control in Body.Controls)
            {
                if (control.Dock == DockStyle.Fill)
                {
                    control.BringToFront();
                    break;
                }
            }
            return title;
        }

        protected virtual void ApplyTheme(ObdatraTheme theme)
        {
            BackColor = theme.GetColor("DialogBackColor");
            ForeColor = theme.GetColor("DialogForeColor");
            Font = theme.GetFont("DialogFont");
            _Title.BackColor = theme.GetColor("DialogTitleBackColor");
            _Title.ForeColor = theme.GetColor("DialogTitleForeColor");
            _Title.Font = theme.GetFont("DialogTitleFont");
        }
    }
}
