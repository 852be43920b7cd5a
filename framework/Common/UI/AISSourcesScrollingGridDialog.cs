using System;

namespace Torrimex.Obdatra.Common.UI
{
    public class AISSourcesScrollingGridDialog : global::Torrimex.Obdatra.Common.UI.NavScrollingGridDialog
    {
        public AISSourcesScrollingGridDialog() : base("_dialogAISList") { }
        public void UpdateAISList(string[][] rows, string selectedKey) { }
    }
}
