/*
 * Adds a name box and two data labels above the scrolling grid inherited from
 * NavScrollingGridDialog, each with a settable title. Committing the name box raises
 * TextboxContentChanged with the box's Text. The data labels and their titles are plain text that
 * the caller fills in.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Torrimex.Obdatra.Common.UI
{
    /// <summary>The grid of a route's points under its editable name and two data lines (length, time).</summary>
    public class NavRouteDetailsDialog : NavScrollingGridDialog
    {
        private readonly CommitTextBox _Name = new CommitTextBox();
        private readonly Label _NameTitle;
        private readonly Label _Data1Title;
        private readonly Label _Data2Title;
        private readonly Label _Data1 = new Label();
        private readonly Label _Data2 = new Label();

        public NavRouteDetailsDialog(string key) : base(key)
        {
            // The name field comes first, then the two data lines, at heights 30, 24 and 24. Each
            // AddField call returns the title label that the title properties read and write.
            _NameTitle = AddField(_Name, 30);
            _Data1Title = AddField(_Data1, 24);
            _Data2Title = AddField(_Data2, 24);
            _Name.Committed += delegate
            {
                if (TextboxContentChanged != null)
                    TextboxContentChanged(this, new NavTextboxContentChangedArgs(_Name.Text));
            };
        }

        public event NavTextboxContentChangedEventHandler TextboxContentChanged;

        public string GridTextBoxTitle
        {
            get { return _NameTitle.Text; }
            set { _NameTitle.Text = value; }
        }

        public string GridTextBoxContent
        {
            get { return _Name.Content; }
            set { _Name.Content = value; }
        }

        public string DataLabel1Title
        {
            get { return _Data1Title.Text; }
            set { _Data1Title.Text = value; }
        }

        public string DataLabel2Title
        {
            get { return _Data2Title.Text; }
            set { _Data2Title.Text = value; }
        }

        public string DataLabel1Text
        {
            get { return _Data1.Text; }
            set { _Data1.Text = value; }
        }

        public string DataLabel2Text
        {
            get { return _Data2.Text; }
            set { _Data2.Text = value; }
        }

        public void SetGridCellImage(int row, int column, Image image)
        {
            // The row is a grid row, so when a header exists, row 0 is the header and row 1 is the
            // first data row.
            GridSetCellImage(row, column, image);
        }
    }
}
