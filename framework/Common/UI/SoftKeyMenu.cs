using System;
using System.Windows.Forms;

namespace Torrimex.Obdatra.Common.UI
{
    public class SoftKeyMenu : System.Windows.Forms.UserControl
    {
        public SoftKeyMenu() { }
        public void AddButton(string panelName, MultiButton button) { }
        public void AddControl(string panelName, Control control) { }
        public MultiButton GetButton(string panelName, string buttonName) { throw new NotImplementedException(); }
        public MultiButton GetButton(string buttonName) { throw new NotImplementedException(); }
        public MultiButton[] GetButtonsBySettingID(string settingIDPattern) { throw new NotImplementedException(); }
        public Control GetControl(string panelName, string controlName) { throw new NotImplementedException(); }
        public Control GetControl(string controlName) { throw new NotImplementedException(); }
        public void SetCurrentPanel(string panelName) { }
        public SoftKeyPanel CurrentPanel { get; }
        public bool HasSubpanel { get; }
        public void InitFocus() { }
        public bool Available { get; set; }
    }
}
