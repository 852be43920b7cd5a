using System;
using System.Windows.Forms;

namespace Torrimex.Obdatra.Common.UI
{
    public class PlainTextBrowser : System.Windows.Forms.UserControl
    {
        public PlainTextBrowser() { }
        public void SetText(string text) { }
    }
}
