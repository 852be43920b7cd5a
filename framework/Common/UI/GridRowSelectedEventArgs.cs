/*
 * Carries the details of a grid row selection: the row index, a selected flag and the row code.
 * All three are fixed by the constructor in read-only fields.
 */
namespace Torrimex.Obdatra.Common.UI
{
    public class GridRowSelectedEventArgs : System.EventArgs
    {
        public GridRowSelectedEventArgs(int selectedRowIndex, bool selected, string selectedRowCode)
        {
            _SelectedRowIndex = selectedRowIndex;
            _Selected = selected;
            // The row code is stored as given; the constructor does not check it for null.
            _SelectedRowCode = selectedRowCode;
        }

        private readonly int _SelectedRowIndex;
        /// <summary>The grid row clicked (the header row, if any, is row 0).</summary>
        public int SelectedRowIndex
        {
            get { return _SelectedRowIndex; }
        }

        private readonly bool _Selected;
        public bool Selected
        {
            get { return _Selected; }
        }

        private readonly string _SelectedRowCode;
        public string SelectedRowCode
        {
            get { return _SelectedRowCode; }
        }
    }
}
