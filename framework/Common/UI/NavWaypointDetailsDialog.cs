/*
 * Lays out a waypoint's fields with AddField, including an icon row of preview, owner-drawn icon
 * list and owner-drawn colour list, above two labels that print titled fact lists. Name and notes
 * report their text on commit. Position and TDs are parsed on commit and restored when unreadable.
 * Otherwise they are applied at once, or held in a pending field until the caller answers. The
 * _Quiet flag keeps icon and colour changes made from code from raising ImageSelected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedUI;

namespace Torrimex.Obdatra.Common.UI
{
    /// <summary>
    /// A waypoint's name, notes, position, icon and its colour and (with phantom Loran) TDs, with two lists of facts below.
    /// Finished edits are reported; a position or TDs edit that needs confirmation first asks through the
    /// confirmation delegate and is reported once CallActionOnConfirmation... says yes (else it is undone).
    /// </summary>
    public class NavWaypointDetailsDialog : NavDialog
    {
        private readonly CommitTextBox _Name = new CommitTextBox();
        private readonly CommitTextBox _Notes = new CommitTextBox();
        private readonly PairBox _Position = new PairBox();
        private readonly PairBox _TDs = new PairBox();
        private readonly PictureBox _Icon = new PictureBox();
        private readonly ComboBox _Icons = new ComboBox();
        private readonly ComboBox _Colors = new ComboBox();
        private readonly Label[] _Titles;
        private readonly Label _Left = new Label();
        private readonly Label _Right = new Label();
        private readonly Dictionary<string, Image> _Images = new Dictionary<string, Image>();
        /// <summary>
        /// Empty rather than null, so values set before any titles still print, under an empty
        /// title.
        /// </summary>
        private string[] _LeftLabels = new string[0];
        private string[] _RightLabels = new string[0];
        private string _LeftTitle;
        private string _RightTitle;
        private ArrayList _ImageList;
        /// <summary>
        /// The last accepted position. The text is restored to it when an edit fails to parse or is
        /// refused.
        /// </summary>
        private GlobePoint _PositionShown;
        /// <summary>
        /// The parsed edit waiting for an answer. A newer edit replaces it.
        /// </summary>
        private GlobePoint _PendingPosition;
        private TDPair _TDsShown;
        private TDPair _PendingTDs;
        private bool _TDsVisible;
        /// <summary>
        /// Set while code changes the icon or colour lists, so that ReportImage stays silent.
        /// </summary>
        private bool _Quiet;
        private int _Color;

        public NavWaypointDetailsDialog(string key) : base(key)
        {
            Panel facts = new Panel();
            facts.Dock = DockStyle.Fill;
            _Left.Dock = DockStyle.Left;
            _Left.Width = 220;
            _Right.Dock = DockStyle.Fill;
            facts.Controls.Add(_Right);
            // The Fill label is added before the Left-docked one, so docking places _Left first
            // and _Right takes the remaining width.
            facts.Controls.Add(_Left);
            Body.Controls.Add(facts);

            _Notes.Multiline = true;
            Panel icon = new Panel();
            _Icon.Dock = DockStyle.Left;
            _Icon.Width = 40;
            _Icon.SizeMode = PictureBoxSizeMode.CenterImage;
            _Icons.Dock = DockStyle.Fill;
            _Icons.DropDownStyle = ComboBoxStyle.DropDownList;
            _Icons.DrawMode = DrawMode.OwnerDrawFixed;
            _Icons.ItemHeight = 24;
            _Icons.DrawItem += DrawIconItem;
            _Colors.Dock = DockStyle.Right;
            _Colors.Width = 70;
            _Colors.DropDownStyle = ComboBoxStyle.DropDownList;
            _Colors.DrawMode = DrawMode.OwnerDrawFixed;
            _Colors.ItemHeight = 24;
            _Colors.DrawItem += DrawColorItem;
            // Offers colour indexes 1 to ColorCount-1 as boxed ints, which DrawColorItem reads
            // back.
            for (int i = 1; i < UserObjectResources.ColorCount; i++)
                _Colors.Items.Add(i);
            icon.Controls.Add(_Icons);
            icon.Controls.Add(_Colors);
            icon.Controls.Add(_Icon);
            // Title indexes: 0 name, 1 notes, 2 position, 3 icon row, 4 TDs. These back the
            // TextBox1Title to TextBox5Title properties.
            _Titles = new Label[]
            {
                AddField(_Name, 30), AddField(_Notes, 56), AddField(_Position, 56), AddField(icon, 40), AddField(_TDs, 56)
            };
            // Comes after _Titles is built, because the setter reads _Titles[4].
            TDsVisible = false;

            _Name.Committed += delegate { Report(Textbox1ContentChanged, _Name.Text); };
            _Notes.Committed += delegate { Report(Textbox2ContentChanged, _Notes.Text); };
            _Position.Committed += PositionEdited;
            _TDs.Committed += TDsEdited;
            _Icons.SelectedIndexChanged += delegate { ReportImage(); };
            _Colors.SelectedIndexChanged += delegate
            {
                // Goes through SelectedIconColor so _Color follows the choice. ReportImage then
                // sends the icon key with that colour, and only once an icon is chosen.
                if (_Colors.SelectedItem != null)
                    SelectedIconColor = (int)_Colors.SelectedItem;
                ReportImage();
            };
        }

        public event NavTextboxContentChangedEventHandler Textbox1ContentChanged;
        public event NavTextboxContentChangedEventHandler Textbox2ContentChanged;
        public event PositionChangedEventHandler PositionChanged;
        public event TDsChangedEventHandler TDsChanged;
        public event ImageSelectedDelegate ImageSelected;

        public string TextBox1Title { get { return _Titles[0].Text; } set { _Titles[0].Text = value; } }
        public string TextBox2Title { get { return _Titles[1].Text; } set { _Titles[1].Text = value; } }
        public string TextBox3Title { get { return _Titles[2].Text; } set { _Titles[2].Text = value; } }
        public string TextBox4Title { get { return _Titles[3].Text; } set { _Titles[3].Text = value; } }
        public string TextBox5Title { get { return _Titles[4].Text; } set { _Titles[4].Text = value; } }

        public string TextBox1Content { get { return _Name.Content; } set { _Name.Content = value; } }
        public string TextBox2Content { get { return _Notes.Content; } set { _Notes.Content = value; } }

        public GlobePoint TextBox3Content
        {
            // Returns the last accepted position, not the text being typed.
            get { return _PositionShown; }
            set
            {
                _PositionShown = value;
                _Position.Texts = PairBox.FormatPosition(value);
            }
        }

        public TDPair TextBox5Content
        {
            get { return _TDsShown; }
            set
            {
                _TDsShown = value;
                _TDs.Texts = PairBox.FormatTDs(value);
            }
        }

        public bool TDsVisible
        {
            get { return _TDsVisible; }
            set
            {
                _TDsVisible = value;
                // Hides the container holding the TDs title, and with it whatever AddField placed
                // there.
                _Titles[4].Parent.Visible = value;
            }
        }

        /// <summary>The icons to choose from: each an object[] { key, Image }.</summary>
        public ArrayList ImageList
        {
            get { return _ImageList; }
            set
            {
                _ImageList = value;
                _Images.Clear();
                _Quiet = true;
                _Icons.Items.Clear();
                // Each item must be an object[] of a string key and an Image. A repeated key is
                // listed twice, but its last image is the one drawn.
                foreach (object[] item in value)
                {
                    _Images[(string)item[0]] = (Image)item[1];
                    _Icons.Items.Add(item[0]);
                }
                _Quiet = false;
            }
        }

        public Image SelectedIcon
        {
            get { return _Icon.Image; }
            set { _Icon.Image = value; }
        }

        /// <summary>The icon's colour index (1 up: index 0, the default colour, is not offered).</summary>
        public int SelectedIconColor
        {
            get { return _Color; }
            set
            {
                _Color = value;
                // Restores the previous flag instead of clearing it, so a quiet section already in
                // progress stays quiet.
                bool quiet = _Quiet;
                _Quiet = true;
                _Colors.SelectedItem = value;
                _Quiet = quiet;
            }
        }

        public string SelectedIconTitle
        {
            get { return (string)_Icons.SelectedItem; }
            set
            {
                _Quiet = true;
                // A null or unknown key gives -1, which clears the selection.
                _Icons.SelectedIndex = value == null ? -1 : _Icons.Items.IndexOf(value);
                _Quiet = false;
            }
        }

        private NavMessageResponseDelegate _ConfirmationToEditTDsNeededDelegate;
        public NavMessageResponseDelegate ConfirmationToEditTDsNeededDelegate
        {
            get { return _ConfirmationToEditTDsNeededDelegate; }
            set { _ConfirmationToEditTDsNeededDelegate = value; }
        }

        private NavMessageResponseDelegate _ConfirmationToEditLatLonNeededDelegate;
        public NavMessageResponseDelegate ConfirmationToEditLatLonNeededDelegate
        {
            get { return _ConfirmationToEditLatLonNeededDelegate; }
            set { _ConfirmationToEditLatLonNeededDelegate = value; }
        }

        /// <summary>
        /// Meant as the answer to ConfirmationToEditTDsNeededDelegate. A yes applies the pending
        /// TDs, and a no puts the accepted TDs' text back.
        /// </summary>
        public void CallActionOnConfirmationToEditTDs(object sender, NavMessageResponseEventArgs e)
        {
            if (e.Confirmed)
                ApplyTDs(_PendingTDs);
            else
                TextBox5Content = _TDsShown;
        }

        public void CallActionOnConfirmationToEditLatLon(object sender, NavMessageResponseEventArgs e)
        {
            if (e.Confirmed)
                ApplyPosition(_PendingPosition);
            else
                TextBox3Content = _PositionShown;
        }

        /// <summary>Shows TDs calculated from the position, leaving the waypoint's own (none) as they are.</summary>
        public void SetCalculatedTDPair(TDPair tds)
        {
            // Only the text changes. TextBox5Content still returns the previous accepted TDs.
            _TDs.Texts = PairBox.FormatTDs(tds);
        }

        public void SetLabelListTitlesLeft(string title, string[] labels)
        {
            _LeftTitle = title;
            _LeftLabels = labels;
            _Left.Text = LabelList(title, labels, null);
        }

        public void SetLabelListTitlesRight(string title, string[] labels)
        {
            _RightTitle = title;
            _RightLabels = labels;
            _Right.Text = LabelList(title, labels, null);
        }

        public void SetLabelListValuesLeft(string[] values)
        {
            _Left.Text = LabelList(_LeftTitle, _LeftLabels, values);
        }

        public void SetLabelListValuesRight(string[] values)
        {
            _Right.Text = LabelList(_RightTitle, _RightLabels, values);
        }

        /// <summary>
        /// Writes the title, then one line per entry of whichever array is longer. For example,
        /// "Depth" with {"Min","Max"} and {"3","9","12"} gives "Depth\nMin 3\nMax 9\n12".
        /// </summary>
        private static string LabelList(string title, string[] labels, string[] values)
        {
            StringBuilder text = new StringBuilder(title);
            int count = Math.Max(labels.Length, values == null ? 0 : values.Length);
            for (int i = 0; i < count; i++)
            {
                text.Append('\n');
                if (i < labels.Length)
                    text.Append(labels[i]).Append(' ');
                if (values != null && i < values.Length)
                    text.Append(values[i]);
            }
            return text.ToString();
        }

        private void Report(NavTextboxContentChangedEventHandler handler, string content)
        {
            if (handler != null)
                handler(this, new NavTextboxContentChangedArgs(content));
        }

        private void PositionEdited(object sender, EventArgs e)
        {
            GlobePoint p;
            if (!PairBox.TryParsePosition(_Position.Texts, out p))
                TextBox3Content = _PositionShown;
            else if (ConfirmationToEditLatLonNeededDelegate != null)
            {
                _PendingPosition = p;
                // The arguments are only a signal. The text stays as typed until
                // CallActionOnConfirmationToEditLatLon brings the answer.
                ConfirmationToEditLatLonNeededDelegate(this, new NavMessageResponseEventArgs(false, null));
            }
            else
                ApplyPosition(p);
        }

        private void TDsEdited(object sender, EventArgs e)
        {
            TDPair tds;
            if (!PairBox.TryParseTDs(_TDs.Texts, out tds))
                TextBox5Content = _TDsShown;
            else if (ConfirmationToEditTDsNeededDelegate != null)
            {
                _PendingTDs = tds;
                ConfirmationToEditTDsNeededDelegate(this, new NavMessageResponseEventArgs(false, null));
            }
            else
                ApplyTDs(tds);
        }

        private void ApplyPosition(GlobePoint p)
        {
            // The accepted value and its text are stored before PositionChanged is raised.
            TextBox3Content = p;
            if (PositionChanged != null)
                PositionChanged(this, new PositionEditEventArgs(p));
        }

        private void ApplyTDs(TDPair tds)
        {
            TextBox5Content = tds;
            if (TDsChanged != null)
                TDsChanged(this, new TDsEditEventArgs(tds));
        }

        private void ReportImage()
        {
            // Silent while _Quiet is set, while no icon is chosen, or when nobody listens.
            // Choosing a colour before any icon therefore reports nothing.
            if (!_Quiet && _Icons.SelectedItem != null && ImageSelected != null)
                ImageSelected(this, new ImageSelectedEventArgs((string)_Icons.SelectedItem, SelectedIconColor));
        }

        private void DrawColorItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index < 0)
                return;
            // The items are boxed ints, cast to byte for GetColor, and each is drawn as a swatch
            // inset 4 pixels.
            using (SolidBrush brush = new SolidBrush(UserObjectResources.Instance().GetColor((byte)(int)_Colors.Items[e.Index])))
                e.Graphics.FillRectangle(brush, e.Bounds.X + 4, e.Bounds.Y + 4, e.Bounds.Width - 8, e.Bounds.Height - 8);
        }

        private void DrawIconItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index < 0)
                return;
            string key = (string)_Icons.Items[e.Index];
            Image image;
            // The image is drawn as a square as high as the item less 4 pixels. A key with no
            // image, or a null image, shows only its text.
            if (_Images.TryGetValue(key, out image) && image != null)
                e.Graphics.DrawImage(image, e.Bounds.X + 2, e.Bounds.Y + 2, e.Bounds.Height - 4, e.Bounds.Height - 4);
            TextRenderer.DrawText(e.Graphics, key, e.Font, new Point(e.Bounds.X + e.Bounds.Height + 4, e.Bounds.Y + 4), e.ForeColor);
        }
    }
}
