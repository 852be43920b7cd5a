/*
 * Wraps a borderless, read-only, word-wrapping multiline text box that fills the control and takes
 * on the control's back and fore colours whenever they change.
 */
using System;
using System.Windows.Forms;

namespace Torrimex.Obdatra.Common.UI
{
    /// <summary>Read-only, scrolling text.</summary>
    public class PlainTextBrowser : System.Windows.Forms.UserControl
    {
        private readonly TextBox _Text = new TextBox();

        public PlainTextBrowser()
        {
            _Text.Multiline = true;
            _Text.ReadOnly = true;
            _Text.WordWrap = true;
            _Text.ScrollBars = ScrollBars.Vertical;
            _Text.BorderStyle = BorderStyle.None;
            _Text.Dock = DockStyle.Fill;
            Controls.Add(_Text);
        }

        public void SetText(string text)
        {
            // Null becomes empty, and both \n and \r\n endings are normalised to
            // Environment.NewLine, which the multiline text box breaks lines on.
            _Text.Text = (text != null ? text : string.Empty).Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
            // Clears any selection and leaves the caret at the start.
            _Text.Select(0, 0);
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            _Text.BackColor = BackColor;
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            _Text.ForeColor = ForeColor;
        }
    }
}
