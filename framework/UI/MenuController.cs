using System;
using System.Collections;
using Torrimex.Obdatra.Common.UI;

namespace Torrimex.Obdatra.UI
{
    public class MenuController
    {
        public SoftKeyMenu GetMenu(ApplicationMenu menu, ArrayList delegates) { throw new NotImplementedException(); }
        public SoftKeyMenu GetMenu(ApplicationDialogMenu menu, ArrayList delegates, string dialogKey) { throw new NotImplementedException(); }
    }
}
