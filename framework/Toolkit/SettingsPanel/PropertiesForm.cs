using System;
using System.Windows.Forms;

namespace Torrimex.Toolkit.SettingsPanel
{
    public class PropertiesForm : System.Windows.Forms.Form
    {
        public PropertiesForm(object[] objects) { }
    }
}
