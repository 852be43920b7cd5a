/*
 * Orders controls for focus from top to bottom and breaks ties at the same Top from left to right.
 * It returns a new sorted list.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Torrimex.Obdatra.Common.UI
{
    /// <summary>Keys take the focus in one column, from top to bottom.</summary>
    public class FocusPolicy1DVertical
    {
        public FocusPolicy1DVertical()
        {
        }

        public List<Control> Order(IEnumerable<Control> controls)
        {
            List<Control> ordered = new List<Control>(controls);
            // List.Sort is not stable, so controls with the same Top and Left can come out in
            // either order.
            ordered.Sort(delegate(Control a, Control b) { return a.Top != b.Top ? a.Top.CompareTo(b.Top) : a.Left.CompareTo(b.Left); });
            return ordered;
        }
    }
}
