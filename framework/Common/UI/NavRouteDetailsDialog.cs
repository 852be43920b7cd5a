using System;
using System.Drawing;

namespace Torrimex.Obdatra.Common.UI
{
    public class NavRouteDetailsDialog : global::Torrimex.Obdatra.Common.UI.NavScrollingGridDialog
    {
        public NavRouteDetailsDialog(string key) : base(key) { }
        public event NavTextboxContentChangedEventHandler TextboxContentChanged;
        public string GridTextBoxTitle { get; set; }
        public string GridTextBoxContent { get; set; }
        public bool GridMultiSelect { get; set; }
        public string DataLabel1Title { get; set; }
        public string DataLabel2Title { get; set; }
        public string DataLabel1Text { get; set; }
        public string DataLabel2Text { get; set; }
        public int RowCount { get; }
        public void SetGridCellImage(int row, int column, Image image) { }
    }
}
