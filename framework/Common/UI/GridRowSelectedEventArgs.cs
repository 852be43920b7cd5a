namespace Torrimex.Obdatra.Common.UI
{
    public class GridRowSelectedEventArgs : System.EventArgs
    {
        public GridRowSelectedEventArgs(int selectedRowIndex, bool selected, string selectedRowCode)
        {
            SelectedRowIndex = selectedRowIndex;
            Selected = selected;
            SelectedRowCode = selectedRowCode;
        }

        /// <summary>The grid row clicked (the header row, if any, is row 0).</summary>
        public int SelectedRowIndex { get; private set; }
        public bool Selected { get; private set; }
        public string SelectedRowCode { get; private set; }
    }
}
