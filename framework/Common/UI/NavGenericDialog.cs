using System;

namespace Torrimex.Obdatra.Common.UI
{
    public class NavGenericDialog : global::Torrimex.Obdatra.Common.UI.NavDialog
    {
        public NavGenericDialog(string key) { }
        public void SetAppControl(object appControl) { }
        public void DisposeAppControl() { }
    }
}
