using System;
using System.Windows.Forms;
using Torrimex.Obdatra.Theme;

namespace Torrimex.Obdatra.Common.UI
{
    public class NavDialog : System.Windows.Forms.Form
    {
        public string Key { get; }
        public SoftKeyMenu DialogMenu { get; set; }
        public string DialogTitle { get; set; }
        public Guid ID { get; set; }
        public ObdatraTheme CurrentTheme { get; set; }
        public void SetupSoftKeyMenu() { }
    }
}
