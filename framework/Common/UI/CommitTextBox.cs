using System;
using System.Windows.Forms;

namespace Torrimex.Obdatra.Common.UI
{
    /// <summary>A text box that reports an edit once it is done (Enter on a single line, or leaving the box).</summary>
    internal class CommitTextBox : TextBox
    {
        private string _Committed = string.Empty;

        public event EventHandler Committed;

        /// <summary>The text as set by the program; setting it reports nothing.</summary>
        public string Content
        {
            get { return Text; }
            set { Text = _Committed = value != null ? value : string.Empty; }
        }

        public void Commit()
        {
            if (Text == _Committed)
                return;
            _Committed = Text;
            if (Committed != null)
                Committed(this, EventArgs.Empty);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Enter && !Multiline)
            {
                e.SuppressKeyPress = true;
                Commit();
            }
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            Commit();
        }
    }
}
