using System.Collections.Generic;
using System.Windows.Forms;

namespace Torrimex.Obdatra.Common.UI
{
    /// <summary>One page of a soft-key menu: its keys and labels from top to bottom.</summary>
    public class SoftKeyPanel
    {
        internal SoftKeyPanel(string name)
        {
            Name = name;
            Controls = new List<Control>();
        }

        public string Name { get; private set; }
        public List<Control> Controls { get; private set; }

        /// <summary>The key of this panel that last had the focus.</summary>
        public Control LastFocus { get; internal set; }
    }
}
