/*
 * Shows a message with one or two soft keys and reports the key pressed through Answered. The
 * first key sends confirmed true and the second sends false, each with its own caption.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Torrimex.Obdatra.Common.UI
{
    /// <summary>A message with one or two answer keys; the answer is reported through Answered.</summary>
    public class NavMessageDialog : NavDialog
    {
        public NavMessageDialog(string message, string title, string button1, string button2) : base("_dialogMessage")
        {
            Label text = new Label();
            text.Dock = DockStyle.Fill;
            text.TextAlign = ContentAlignment.MiddleCenter;
            // Each '|' in the message becomes a line break.
            text.Text = message.Replace('|', '\n');
            Body.Controls.Add(text);
            DialogTitle = title;
            // The menu is created here because AddKey adds keys to DialogMenu.
            DialogMenu = new SoftKeyMenu();
            AddKey("btnButton1", button1, delegate { Answer(true, button1); });
            // The second key is left out when button2 is null or empty.
            if (!string.IsNullOrEmpty(button2))
                AddKey("btnButton2", button2, delegate { Answer(false, button2); });
        }

        public event NavMessageResponseDelegate Answered;

        private void Answer(bool confirmed, string response)
        {
            if (Answered != null)
                Answered(this, new NavMessageResponseEventArgs(confirmed, response));
        }
    }
}
