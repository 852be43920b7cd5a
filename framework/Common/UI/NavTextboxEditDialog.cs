/*
 * Shows one text box, preset to the given text, under the translated title "Rename". It passes the
 * current text to OnContentChanged and calls OnEditFormClosed on cancel.
 */
using System.Windows.Forms;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Obdatra.Common.UI
{
    /// <summary>Edits one line of text: Ok (or Enter) reports it, Cancel closes.</summary>
    public class NavTextboxEditDialog : NavEditDialog
    {
        private readonly TextBox _Text = new TextBox();

        public NavTextboxEditDialog(string initText) : base("_dialogTextboxEdit")
        {
            DialogTitle = LT.Get("Rename");
            _Text.Text = initText;
            _Text.Dock = DockStyle.Top;
            _Text.KeyDown += delegate(object sender, KeyEventArgs e)
            {
                if (e.KeyCode == Keys.Enter)
                {
                    // Stops the Enter keystroke from reaching the box as input once it has been
                    // handled here.
                    e.SuppressKeyPress = true;
                    OnContentChanged(_Text.Text);
                }
            };
            Body.Padding = new Padding(8);
            Body.Controls.Add(_Text);
        }

        public override void SetupSoftKeyMenu()
        {
            // Ok sends the text as it stands, just as Enter does.
            AddKey("btnOK", LT.Get("Ok"), delegate { OnContentChanged(_Text.Text); });
            AddKey("btnCancel", LT.Get("Cancel"), delegate { OnEditFormClosed(); });
        }
    }
}
