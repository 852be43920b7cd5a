/*
 * Keeps the grid's rows, an optional header, the column layout and a scroll offset in this class,
 * and draws them on a double-buffered surface beside a vertical scroll bar. Public row numbers are
 * grid rows: with a header, row n is _Rows[n-1], and RowAt and GridIndex translate between the
 * two. Each change ends in Redraw, which clamps the offset and repaints unless BeginAdd has
 * suspended it until EndAdd. Surface clicks go through ClickAt to GridClickRow, while
 * SetRowSelected changes selection directly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Obdatra.Theme;

namespace Torrimex.Obdatra.Common.UI
{
    /// <summary>
    /// A dialog with a scrolling grid: an optional header row (grid row 0 when there is one), rows each with
    /// a code, cell texts and cell images. A click selects a row (or deselects a selected one) and is
    /// reported through GridRowSelected; selections made by the program are not reported.
    /// </summary>
    public class NavScrollingGridDialog : NavDialog
    {
        /// <summary>
        /// Data for one row: Images is sized to the column count when the row is made, and Cells
        /// may be shorter than that.
        /// </summary>
        private sealed class Row
        {
            public string Code;
            public string[] Cells;
            public Image[] Images;
            public bool Selected;
        }

        /// <summary>
        /// Forwards painting, clicks, wheel turns and resizes to the owning dialog, which holds all
        /// the grid state.
        /// </summary>
        private sealed class GridSurface : Control
        {
            private readonly NavScrollingGridDialog _Grid;

            public GridSurface(NavScrollingGridDialog grid)
            {
                _Grid = grid;
                SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint
                    | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                _Grid.PaintRows(e.Graphics, ClientSize);
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);
                // Taking focus lets the surface receive later mouse wheel messages, which Windows
                // Forms sends to the focused control.
                Focus();
                _Grid.ClickAt(e.Y);
            }

            protected override void OnMouseWheel(MouseEventArgs e)
            {
                base.OnMouseWheel(e);
                // Each wheel step moves three rows, and a positive Delta scrolls up. For example,
                // Delta 120 at _Top 10 calls ScrollTo(7), and UpdateScroll then clamps the offset.
                _Grid.ScrollTo(_Grid._Top - Math.Sign(e.Delta) * 3);
            }

            protected override void OnResize(EventArgs e)
            {
                base.OnResize(e);
                // A new height changes VisibleRows, so the offset and the scroll bar are
                // recomputed.
                _Grid.UpdateScroll();
            }
        }

        private readonly List<Row> _Rows = new List<Row>();
        private readonly GridSurface _Surface;
        private readonly VScrollBar _Scroll = new VScrollBar();
        /// <summary>
        /// Null when there is no header. Its presence shifts every grid row number by one.
        /// </summary>
        private Row _Header;
        private int _Columns = 1;
        /// <summary>
        /// Fractions of the surface width, one per column. When null, each column gets 1/_Columns.
        /// </summary>
        private float[] _Widths;
        private int _RowHeight = 45;
        /// <summary>
        /// Index in _Rows of the first row drawn below the header.
        /// </summary>
        private int _Top;
        /// <summary>
        /// While true, Redraw does nothing.
        /// </summary>
        private bool _Adding;

        public NavScrollingGridDialog(string key) : base(key)
        {
            Panel host = new Panel();
            host.Dock = DockStyle.Fill;
            _Surface = new GridSurface(this);
            _Surface.Dock = DockStyle.Fill;
            _Scroll.Dock = DockStyle.Right;
            // UpdateScroll writes _Top back into _Scroll.Value, which fires this handler again.
            // The equality check in ScrollTo ends that loop.
            _Scroll.ValueChanged += delegate { ScrollTo(_Scroll.Value); };
            // Adding the Fill surface before the right-docked bar keeps the surface in front in
            // the z-order. Docking therefore places the bar first, and the surface fills the rest.
            host.Controls.Add(_Surface);
            host.Controls.Add(_Scroll);
            Body.Controls.Add(host);
        }

        public event GridRowClickedEventHandler GridRowSelected;

        private bool _GridMultiSelect;
        public bool GridMultiSelect
        {
            get { return _GridMultiSelect; }
            set { _GridMultiSelect = value; }
        }

        /// <summary>The number of rows below the header.</summary>
        public int RowCount
        {
            get { return _Rows.Count; }
        }

        public int GridCurrentSelectedRowIndex
        {
            get
            {
                // Only the first selected row counts, even with multi-select on. The result is -1
                // when none is selected.
                int i = _Rows.FindIndex(delegate(Row r) { return r.Selected; });
                return i < 0 ? -1 : GridIndex(i);
            }
        }

        public void GridInitialise(int columns, int rowHeight)
        {
            GridInitialise(columns, rowHeight, null);
        }

        /// <summary>Starts an empty grid; the column widths are parts of the grid's width.</summary>
        public void GridInitialise(int columns, int rowHeight, float[] columnWidths)
        {
            // The scroll offset is not reset here, but Redraw clamps it to 0 once the rows are
            // cleared.
            _Columns = columns;
            _RowHeight = rowHeight;
            _Widths = columnWidths;
            _Header = null;
            _Rows.Clear();
            Redraw();
        }

        public void GridAddHeaderRow(string code, string[] cells)
        {
            _Header = NewRow(code, cells);
            Redraw();
        }

        public void GridSetHeaderRow(string[] cells)
        {
            // Keeps the existing header's code (null if there was none) but builds a new row, so
            // any header images are dropped.
            _Header = NewRow(_Header == null ? null : _Header.Code, cells);
            Redraw();
        }

        /// <summary>Deletes the rows below the header.</summary>
        public void GridDeleteAllRows()
        {
            _Rows.Clear();
            Redraw();
        }

        public void GridDeleteCurrentSelectedRow()
        {
            // Removes only the first selected row, even when several are selected.
            int i = _Rows.FindIndex(delegate(Row r) { return r.Selected; });
            if (i >= 0)
                _Rows.RemoveAt(i);
            Redraw();
        }

        public void GridSetRowHeight(int height)
        {
            _RowHeight = height;
            Redraw();
        }

        /// <summary>Holds the drawing back until EndAdd.</summary>
        public void BeginAdd()
        {
            // There is no nesting count, so one EndAdd resumes drawing.
            _Adding = true;
        }

        public void GridAddRow(string code, string[] cells)
        {
            _Rows.Add(NewRow(code, cells));
            Redraw();
        }

        public void GridSetCellImage(int row, int column, Image image)
        {
            // The row must exist (header included) and the column must be below the column count
            // in force when that row was made.
            RowAt(row).Images[column] = image;
            Redraw();
        }

        /// <summary>Selects or deselects a grid row; a row outside the grid (e.g. -1) with selected false deselects all.</summary>
        public void SetRowSelected(int row, bool selected, bool scroll)
        {
            // With a header, row 0 returns the header, which can never be selected.
            Row r = RowAt(row);
            if (r == null || r == _Header)
            {
                if (!selected)
                    ClearSelection();
            }
            else
            {
                // In single-select mode, selecting one row clears all the others first.
                // Deselecting never touches other rows.
                if (selected && !GridMultiSelect)
                    ClearSelection();
                r.Selected = selected;
                if (scroll)
                    EnsureVisible(_Rows.IndexOf(r));
            }
            Redraw();
        }

        /// <summary>Draws the rows added since BeginAdd and scrolls the given row (counted below the header, -1 none) into view.</summary>
        public void EndAdd(int scrollToRow)
        {
            // The flag is cleared before drawing so that the final Redraw is not skipped.
            // scrollToRow is a _Rows index, which is the form ShowRows passes.
            _Adding = false;
            UpdateScroll();
            if (scrollToRow >= 0)
                EnsureVisible(scrollToRow);
            Redraw();
        }

        public string[] GridSelectedRowCodes()
        {
            List<string> codes = new List<string>();
            foreach (Row r in _Rows)
            {
                if (r.Selected)
                    codes.Add(r.Code);
            }
            return codes.ToArray();
        }

        public string GridGetCellText(int row, int column)
        {
            string[] cells = RowAt(row).Cells;
            // Returns null for a column past the row's cells. The row itself must exist.
            return column < cells.Length ? cells[column] : null;
        }

        /// <summary>What a click on the grid row does: toggles its selection and reports it.</summary>
        public void GridClickRow(int row)
        {
            Row r = RowAt(row);
            if (r == null || r == _Header)
                return;
            // Toggling means a click on a selected row deselects it. The event carries the grid
            // row, the new state and the row's code.
            bool select = !r.Selected;
            SetRowSelected(row, select, false);
            if (GridRowSelected != null)
                GridRowSelected(this, new GridRowSelectedEventArgs(row, select, r.Code));
        }

        /// <summary>Replaces the rows: each is its code followed by its cells; the row of the code given is selected.</summary>
        protected void ShowRows(string[][] rows, string selectedCode)
        {
            BeginAdd();
            _Rows.Clear();
            int selected = -1;
            for (int i = 0; i < rows.Length; i++)
            {
                // Element 0 of each inner array is the code and the rest are cells, so every inner
                // array needs at least one element.
                string[] cells = new string[rows[i].Length - 1];
                Array.Copy(rows[i], 1, cells, 0, cells.Length);
                Row r = NewRow(rows[i][0], cells);
                // Only the first matching row is selected. For codes {"a","b","a"} with "a", only
                // row 0 is selected. A null selectedCode matches the first null code.
                r.Selected = selected < 0 && r.Code == selectedCode;
                if (r.Selected)
                    selected = i;
                _Rows.Add(r);
            }
            EndAdd(selected);
        }

        protected override void ApplyTheme(ObdatraTheme theme)
        {
            base.ApplyTheme(theme);
            // _Surface is assigned only in this class's constructor body, so this check covers any
            // call made before then.
            if (_Surface != null)
                _Surface.Invalidate();
        }

        private Row NewRow(string code, string[] cells)
        {
            Row r = new Row();
            r.Code = code;
            r.Cells = cells;
            // Sized by the column count at this moment, which PaintRow relies on when it indexes
            // Images by column.
            r.Images = new Image[_Columns];
            return r;
        }

        private Row RowAt(int gridRow)
        {
            // With a header, grid row 3 maps to _Rows[2]. Anything below 0 or past the end returns
            // null.
            if (_Header != null)
            {
                if (gridRow == 0)
                    return _Header;
                gridRow--;
            }
            return gridRow >= 0 && gridRow < _Rows.Count ? _Rows[gridRow] : null;
        }

        private int GridIndex(int row)
        {
            return _Header == null ? row : row + 1;
        }

        private void ClearSelection()
        {
            foreach (Row r in _Rows)
                r.Selected = false;
        }

        private int HeaderHeight
        {
            get { return _Header == null ? 0 : _RowHeight; }
        }

        private int VisibleRows
        {
            // Counts the rows that fit whole below the header, never fewer than 1. For example,
            // height 200 with a header and rows of 45 gives (200-45)/45 = 3. rowHeight must not be
            // 0.
            get { return Math.Max(1, (_Surface.ClientSize.Height - HeaderHeight) / _RowHeight); }
        }

        private void Redraw()
        {
            if (_Adding)
                return;
            UpdateScroll();
            _Surface.Invalidate();
        }

        private void UpdateScroll()
        {
            int visible = VisibleRows;
            // Keeps the last page full. With 10 rows and 3 visible, _Top stays within 0..7. With
            // fewer rows than fit, it stays 0.
            _Top = Math.Max(0, Math.Min(_Top, _Rows.Count - visible));
            // A scroll bar's reachable top value is Maximum - LargeChange + 1, here Count -
            // visible, which matches the clamp above.
            _Scroll.Maximum = Math.Max(0, _Rows.Count - 1);
            _Scroll.LargeChange = visible;
            _Scroll.Value = _Top;
            _Scroll.Enabled = _Rows.Count > visible;
        }

        private void ScrollTo(int top)
        {
            if (top == _Top)
                return;
            // Any value is accepted here, and UpdateScroll then clamps _Top.
            _Top = top;
            UpdateScroll();
            _Surface.Invalidate();
        }

        private void EnsureVisible(int row)
        {
            int visible = VisibleRows;
            // Scrolls as little as possible. With _Top 0 and 3 visible, row 5 gives ScrollTo(3),
            // which shows rows 3 to 5.
            if (row < _Top)
                ScrollTo(row);
            else if (row >= _Top + visible)
                ScrollTo(row - visible + 1);
        }

        private void ClickAt(int y)
        {
            if (y < HeaderHeight)
                return;
            // For example, with a 45-pixel header and rows, _Top 4 and y 100, this gives 4 + 55/45
            // = _Rows[5], which is grid row 6. Clicks below the last row are ignored.
            int row = _Top + (y - HeaderHeight) / _RowHeight;
            if (row < _Rows.Count)
                GridClickRow(GridIndex(row));
        }

        private void PaintRows(Graphics g, Size size)
        {
            ObdatraTheme theme = CurrentTheme;
            int y = 0;
            if (_Header != null)
            {
                // The header uses the theme's dialog title colours. Other rows use the selection
                // colours or the dialog's own colours.
                PaintRow(g, _Header, y, size.Width, theme.GetColor("DialogTitleBackColor"), theme.GetColor("DialogTitleForeColor"));
                y += _RowHeight;
            }
            // Drawing stops at the surface's bottom, so the last row may be cut off.
            for (int i = _Top; i < _Rows.Count && y < size.Height; i++, y += _RowHeight)
            {
                Row r = _Rows[i];
                PaintRow(g, r, y, size.Width,
                    r.Selected ? theme.GetColor("SelectionBackColor") : BackColor,
                    r.Selected ? theme.GetColor("SelectionForeColor") : ForeColor);
            }
        }

        private void PaintRow(Graphics g, Row row, int y, int width, Color back, Color fore)
        {
            using (SolidBrush brush = new SolidBrush(back))
                g.FillRectangle(brush, 0, y, width, _RowHeight);
            using (System.Drawing.Pen line = new System.Drawing.Pen(CurrentTheme.GetColor("GridLineColor")))
                g.DrawLine(line, 0, y + _RowHeight - 1, width, y + _RowHeight - 1);
            float left = 0;
            for (int c = 0; c < _Columns; c++)
            {
                float part = _Widths == null ? 1f / _Columns : _Widths[c];
                // Cells are inset 2 pixels on each side. For example, 2 columns on a 400-pixel
                // surface give cells at x 2 and 202, each 196 pixels wide.
                Rectangle cell = new Rectangle((int)(left * width) + 2, y, (int)(part * width) - 4, _RowHeight);
                left += part;
                Image image = row.Images[c];
                // An image takes the cell's place, and its text is then not drawn.
                if (image != null)
                {
                    // Shrinks to fit but never enlarges. For example, a 64x64 image in a 196x45
                    // cell gets scale min(1, 3.06, 41/64) = 0.64 and is drawn centred at 40x40.
                    float scale = Math.Min(1f, Math.Min((float)cell.Width / image.Width, (float)(cell.Height - 4) / image.Height));
                    Size s = new Size((int)(image.Width * scale), (int)(image.Height * scale));
                    g.DrawImage(image, cell.X + (cell.Width - s.Width) / 2, cell.Y + (cell.Height - s.Height) / 2, s.Width, s.Height);
                }
                else if (c < row.Cells.Length && row.Cells[c] != null)
                {
                    TextRenderer.DrawText(g, row.Cells[c], Font, cell, fore,
                        TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis);
                }
            }
        }
    }
}
