using System;
using System.Windows.Forms;

namespace Torrimex.Obdatra.Common.UI
{
    public class SoftKeyPanel
    {
        public Control LastFocus { get; }
    }
}
