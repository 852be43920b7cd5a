using System;

namespace Torrimex.Obdatra.Common.UI
{
    public class NavTextboxEditDialog : global::Torrimex.Obdatra.Common.UI.NavEditDialog
    {
        public NavTextboxEditDialog(string initText) { }
    }
}
