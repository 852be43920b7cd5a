using System.Windows.Forms;

namespace Torrimex.Obdatra.Common.UI
{
    /// <summary>A double-buffered panel (the pane's soft-key column).</summary>
    public class ObdatraPanel : System.Windows.Forms.Panel
    {
        public ObdatraPanel()
        {
            DoubleBuffered = true;
        }
    }
}
