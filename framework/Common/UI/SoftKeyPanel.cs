using System.Collections.Generic;
using System.Windows.Forms;

namespace Torrimex.Obdatra.Common.UI
{
    /// <summary>One page of a soft-key menu: its keys and labels from top to bottom.</summary>
    public class SoftKeyPanel
    {
        internal SoftKeyPanel(string name)
        {
            _Name = name;
            _Controls = new List<Control>();
        }

        private readonly string _Name;
        public string Name
        {
            get { return _Name; }
        }

        private readonly List<Control> _Controls;
        public List<Control> Controls
        {
            get { return _Controls; }
        }

        private Control _LastFocus;
        /// <summary>The key of this panel that last had the focus.</summary>
        public Control LastFocus
        {
            get { return _LastFocus; }
            internal set { _LastFocus = value; }
        }
    }
}
