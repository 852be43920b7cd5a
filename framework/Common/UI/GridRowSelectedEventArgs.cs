using System;

namespace Torrimex.Obdatra.Common.UI
{
    public class GridRowSelectedEventArgs : System.EventArgs
    {
        public int SelectedRowIndex { get; }
        public bool Selected { get; }
        public string SelectedRowCode { get; }
    }
}
