using System;

namespace Torrimex.Obdatra.Common.UI
{
    public class AISSafeMessagesScrollingGridDialog : global::Torrimex.Obdatra.Common.UI.NavScrollingGridDialog
    {
        public AISSafeMessagesScrollingGridDialog() : base("_dialogAISMessagesList") { }
        public void UpdateAISList(string[][] rows, string selectedKey) { }
    }
}
