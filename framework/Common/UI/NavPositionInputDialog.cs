/*
 * Lets the user edit a position, and optionally a TD pair, in two pair boxes whose texts are
 * parsed only when an edit is committed. A committed text that parses becomes the last good value
 * and is raised through PositionChanged or TDsChanged. A text that fails to parse is overwritten
 * with the last good value's formatted text, and nothing is raised. Setting Position or TDs from
 * code stores the last good value and rewrites the text. Neither setter raises an event itself.
 */
using System.Windows.Forms;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.Common.UI
{
    /// <summary>Edits a position (and, with phantom Loran, its TDs); each finished edit is reported.</summary>
    public class NavPositionInputDialog : NavDialog
    {
        private readonly PairBox _Position = new PairBox();
        private readonly PairBox _TDs = new PairBox();
        private readonly Label _PositionTitle;
        private readonly Label _TDsTitle;
        private GlobePoint _LastPosition;
        private TDPair _LastTDs;
        private bool _TDsVisible;

        public NavPositionInputDialog(string key) : base(key)
        {
            _PositionTitle = AddField(_Position, 56);
            _TDsTitle = AddField(_TDs, 56);
            // This must follow the AddField call for the TDs field, because the setter
            // dereferences _TDsTitle.Parent.
            TDsVisible = false;
            _Position.Committed += delegate
            {
                GlobePoint p;
                if (!PairBox.TryParsePosition(_Position.Texts, out p))
                {
                    // Going through the setter both keeps _LastPosition and puts its formatted
                    // text back over the unreadable input.
                    Position = _LastPosition;
                    return;
                }
                _LastPosition = p;
                if (PositionChanged != null)
                    PositionChanged(this, new PositionEditEventArgs(p));
            };
            _TDs.Committed += delegate
            {
                TDPair tds;
                if (!PairBox.TryParseTDs(_TDs.Texts, out tds))
                {
                    TDs = _LastTDs;
                    return;
                }
                _LastTDs = tds;
                if (TDsChanged != null)
                    TDsChanged(this, new TDsEditEventArgs(tds));
            };
        }

        public event TDsChangedEventHandler TDsChanged;
        public event PositionChangedEventHandler PositionChanged;

        /// <summary>The position shown (as typed, when it reads as one).</summary>
        public GlobePoint Position
        {
            get
            {
                GlobePoint p;
                // Returns what is typed when it parses, even if it has not been committed yet, and
                // otherwise the last good value.
                return PairBox.TryParsePosition(_Position.Texts, out p) ? p : _LastPosition;
            }
            set
            {
                _LastPosition = value;
                _Position.Texts = PairBox.FormatPosition(value);
            }
        }

        public string PositionTitle
        {
            get { return _PositionTitle.Text; }
            set { _PositionTitle.Text = value; }
        }

        public TDPair TDs
        {
            get
            {
                TDPair tds;
                return PairBox.TryParseTDs(_TDs.Texts, out tds) ? tds : _LastTDs;
            }
            set
            {
                _LastTDs = value;
                _TDs.Texts = PairBox.FormatTDs(value);
            }
        }

        public string TDsTitle
        {
            get { return _TDsTitle.Text; }
            set { _TDsTitle.Text = value; }
        }

        public bool TDsVisible
        {
            get { return _TDsVisible; }
            set
            {
                _TDsVisible = value;
                // Hides the parent container of the TDs title label, so whatever AddField put in
                // that container disappears with it.
                _TDsTitle.Parent.Visible = value;
            }
        }
    }
}
