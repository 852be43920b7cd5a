using System;
using System.Drawing;

namespace Torrimex.Obdatra.Common.UI
{
    public class NavScrollingGridDialog : global::Torrimex.Obdatra.Common.UI.NavDialog
    {
        public NavScrollingGridDialog(string key) { }
        public event GridRowClickedEventHandler GridRowSelected;
        public void GridInitialise(int columns, int rowHeight) { }
        public void GridInitialise(int columns, int rowHeight, float[] columnWidths) { }
        public void GridAddHeaderRow(string code, string[] cells) { }
        public void GridSetHeaderRow(string[] cells) { }
        public void GridDeleteAllRows() { }
        public void GridDeleteCurrentSelectedRow() { }
        public void GridSetRowHeight(int height) { }
        public void BeginAdd() { }
        public void GridAddRow(string code, string[] cells) { }
        public void GridSetCellImage(int row, int column, Image image) { }
        public void SetRowSelected(int row, bool selected, bool scroll) { }
        public void EndAdd(int scrollToRow) { }
        public int GridCurrentSelectedRowIndex { get; }
        public string[] GridSelectedRowCodes() { throw new NotImplementedException(); }
        public string GridGetCellText(int row, int column) { throw new NotImplementedException(); }
    }
}
