/*
 * Keeps every AIS ship by ID and every safety message in arrival order, both in memory, and turns
 * them into list rows. Update and AddMessage mark the receiver enabled and store or merge the
 * data. Update then redraws canvases and raises AISUpdateEvent; AddMessage raises
 * AISUpdateSafetyMessageEvent. A canvas gets one AISShape per ship on its "AIS" layer once
 * attached with AttachCanvas, and ships that arrive later get shapes on every attached canvas.
 * Selection keys and sort orders are plain stored values that the list and clear methods read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using Torrimex.Obdatra.Common.UnitConversion;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.SharedLocalModules.AIS
{
    /// <summary>
    /// The AIS ships and safety messages received (held in memory), their list orders and
    /// selections, and the ship shapes on the "AIS" layer of the attached canvases.
    /// </summary>
    public class AISHandler
    {
        /// <summary>How near, in pixels, a click must be to a ship to find it.</summary>
        private const int HitRadius = 10;

        /// <summary>
        /// Keyed by ship ID; the first report for an ID is stored itself, and later reports are
        /// merged into it.
        /// </summary>
        private readonly Dictionary<string, AISRemoteShipInfo> _Ships = new Dictionary<string, AISRemoteShipInfo>();
        private readonly List<AISSafetyMessage> _Messages = new List<AISSafetyMessage>();
        private readonly List<Canvas> _Canvases = new List<Canvas>();
        /// <summary>
        /// Feeds message keys; ClearMessages leaves it, so keys stay unique after a clear.
        /// </summary>
        private int _MessageCounter;

        public event AISUpdateDelegate AISUpdateEvent;
        public event AISUpdateSafetyMessageDelegate AISUpdateSafetyMessageEvent;

        /// <summary>
        /// Set true by Update and AddMessage; nothing here sets it back to false.
        /// </summary>
        private bool _Enabled;
        /// <summary>True once the AIS receiver has delivered data.</summary>
        public bool Enabled
        {
            get { return _Enabled; }
            private set { _Enabled = value; }
        }

        public int AISObjectsCount
        {
            get { return _Ships.Count; }
        }

        public int AISMsgCount
        {
            get { return _Messages.Count; }
        }

        private string _SelectedAISSourceKey;
        public string SelectedAISSourceKey
        {
            get { return _SelectedAISSourceKey; }
            set { _SelectedAISSourceKey = value; }
        }

        private string _SelectedAISMsgKey;
        public string SelectedAISMsgKey
        {
            get { return _SelectedAISMsgKey; }
            set { _SelectedAISMsgKey = value; }
        }

        private AISDataSort _ShipListSortBy;
        public AISDataSort ShipListSortBy
        {
            get { return _ShipListSortBy; }
            set { _ShipListSortBy = value; }
        }

        private AISMessageSort _SafetyMessagesListSortBy;
        public AISMessageSort SafetyMessagesListSortBy
        {
            get { return _SafetyMessagesListSortBy; }
            set { _SafetyMessagesListSortBy = value; }
        }

        private bool _TrackingHistoryOn;
        /// <summary>While on, ships keep their earlier positions.</summary>
        public bool TrackingHistoryOn
        {
            get { return _TrackingHistoryOn; }
            set { _TrackingHistoryOn = value; }
        }

        /// <summary>A ship report from the receiver: a new ship, or new data for a known one.</summary>
        public void Update(AISRemoteShipInfo report)
        {
            Enabled = true;
            AISRemoteShipInfo ship;
            if (_Ships.TryGetValue(report.ID, out ship))
            {
                // A known ID is merged into the stored object, passing the current
                // TrackingHistoryOn.
                ship.Update(report, TrackingHistoryOn);
            }
            else
            {
                _Ships.Add(report.ID, report);
                // A new ship gets a shape on each attached canvas; canvases attached later get
                // theirs from AttachCanvas.
                foreach (Canvas canvas in _Canvases)
                    canvas.GetLayer("AIS").Add(new AISShape(report));
            }
            // Runs for new and known ships alike.
            ShipsChanged();
        }

        /// <summary>A safety message from the receiver; it gets its Key here.</summary>
        public void AddMessage(AISSafetyMessage message)
        {
            Enabled = true;
            // Keys run "1", "2", and so on in arrival order, written with the invariant culture.
            message.Key = (++_MessageCounter).ToString(CultureInfo.InvariantCulture);
            _Messages.Add(message);
            // Raised after the message is stored, so listeners can already find it by its key.
            if (AISUpdateSafetyMessageEvent != null)
                AISUpdateSafetyMessageEvent(this, new AISUpdateSafetyMessageEventArgs());
        }

        public AISRemoteShipInfo Find(string key)
        {
            AISRemoteShipInfo ship;
            // A null key yields null here, where Dictionary.TryGetValue would throw.
            return key != null && _Ships.TryGetValue(key, out ship) ? ship : null;
        }

        /// <summary>The ship nearest to pos on the screen, within HitRadius pixels; null when none.</summary>
        public AISRemoteShipInfo Find(IGlobeContext g, GlobePoint pos)
        {
            Point at = g.ToDev(pos);
            AISRemoteShipInfo nearest = null;
            // Starting at HitRadius and testing with <= lets a ship exactly 10 px away count:
            // ships at 4 px and 7 px give the one at 4 px, and a lone ship at 12 px gives null.
            double best = HitRadius;
            foreach (AISRemoteShipInfo ship in _Ships.Values)
            {
                if (ship.Position == null)
                    continue;
                Point p = g.ToDev(ship.Position.Value);
                // Casting to double before multiplying keeps far off-screen points from
                // overflowing int.
                double d = Math.Sqrt((double)(p.X - at.X) * (p.X - at.X) + (double)(p.Y - at.Y) * (p.Y - at.Y));
                if (d <= best)
                {
                    best = d;
                    nearest = ship;
                }
            }
            return nearest;
        }

        public AISSafetyMessage GetMessage(string key)
        {
            // Linear search; null when no message has the key.
            return _Messages.Find(delegate(AISSafetyMessage m) { return m.Key == key; });
        }

        /// <summary>
        /// The ship list in ShipListSortBy order; each row: key (MMSI), name, MMSI, range from the own vessel.
        /// </summary>
        public string[][] GetSortedAISSourcesStrings()
        {
            VoyageHandler voyage = SharedModuleManager.VoyageHandler;
            // Without a reliable own position every range is unknown: rows show "-", and Range
            // order falls back to names.
            GlobePoint? own = voyage.HasReliablePosition() ? voyage.Position : (GlobePoint?)null;
            IGlobeCalc calc = GlobeCalc.Instance(Curve.GreatCircle);
            Func<AISRemoteShipInfo, double> range = delegate(AISRemoteShipInfo s)
            {
                // Great-circle metres; double.MaxValue marks an unknown range, so such ships sort
                // last in Range order.
                return own != null && s.Position != null ? calc.Length(own.Value, s.Position.Value).InMeters : double.MaxValue;
            };

            List<AISRemoteShipInfo> ships = new List<AISRemoteShipInfo>(_Ships.Values);
            switch (ShipListSortBy)
            {
                case AISDataSort.MMSI:
                    // Ordinal comparison goes character by character, so "100" sorts before "99".
                    StableSort(ships, delegate(AISRemoteShipInfo a, AISRemoteShipInfo b) { return StringComparer.Ordinal.Compare(a.ID, b.ID); });
                    break;
                case AISDataSort.Range:
                    StableSort(ships, delegate(AISRemoteShipInfo a, AISRemoteShipInfo b)
                    {
                        int c = range(a).CompareTo(range(b));
                        // Equal ranges, all unknown ones included, are ordered by name, ignoring
                        // case.
                        return c != 0 ? c : StringComparer.CurrentCultureIgnoreCase.Compare(a.Name, b.Name);
                    });
                    break;
                default:
                    StableSort(ships, delegate(AISRemoteShipInfo a, AISRemoteShipInfo b)
                    {
                        int c = StringComparer.CurrentCultureIgnoreCase.Compare(a.Name, b.Name);
                        // Ships with the same name fall back to ID order.
                        return c != 0 ? c : StringComparer.Ordinal.Compare(a.ID, b.ID);
                    });
                    break;
            }
            // The ID fills both the key column and the MMSI column.
            return ships.ConvertAll(delegate(AISRemoteShipInfo s) { return new string[] { s.ID, s.Name, s.ID, RangeText(range(s)) }; }).ToArray();
        }

        /// <summary>
        /// The safety messages in SafetyMessagesListSortBy order; each row: key, time (UTC), sender MMSI, text.
        /// </summary>
        public string[][] GetSortedAISMessagesStrings()
        {
            List<AISSafetyMessage> messages = new List<AISSafetyMessage>(_Messages);
            // By source: sender ID ascending and newest first within a sender; otherwise newest
            // first overall, since b is compared to a.
            if (SafetyMessagesListSortBy == AISMessageSort.Source)
                StableSort(messages, delegate(AISSafetyMessage a, AISSafetyMessage b)
                {
                    int c = a.ID.CompareTo(b.ID);
                    return c != 0 ? c : b.UtcTime.CompareTo(a.UtcTime);
                });
            else
                StableSort(messages, delegate(AISSafetyMessage a, AISSafetyMessage b) { return b.UtcTime.CompareTo(a.UtcTime); });
            return messages.ConvertAll(delegate(AISSafetyMessage m)
            {
                // The list shows only the hour and minute of the UTC time, not the date.
                return new string[]
                {
                    m.Key,
                    m.UtcTime.ToString("HH:mm", CultureInfo.InvariantCulture),
                    m.ID.ToString(CultureInfo.InvariantCulture),
                    m.Text
                };
            }).ToArray();
        }

        public void ClearHistoryForSelectedAISSource()
        {
            AISRemoteShipInfo ship = Find(SelectedAISSourceKey);
            // With nothing selected, or the selected ship gone, nothing changes.
            if (ship == null)
                return;
            ship.ClearHistory();
            ShipsChanged();
        }

        public void ClearMessages()
        {
            // Clears the list and the message selection, then tells listeners as after a new
            // message.
            _Messages.Clear();
            SelectedAISMsgKey = null;
            if (AISUpdateSafetyMessageEvent != null)
                AISUpdateSafetyMessageEvent(this, new AISUpdateSafetyMessageEventArgs());
        }

        public void AttachCanvas(IMapCanvas canvas)
        {
            // The canvas must be a Canvas; any other IMapCanvas throws InvalidCastException here.
            var c = (Canvas)canvas;
            Layer layer = c.GetLayer("AIS");
            // Shapes for ships known so far are added before the canvas is listed, so Update
            // covers later ones; attach each canvas once, since a second call adds a second shape
            // per ship.
            foreach (AISRemoteShipInfo ship in _Ships.Values)
                layer.Add(new AISShape(ship));
            _Canvases.Add(c);
        }

        public void DetachCanvas(IMapCanvas canvas)
        {
            var c = (Canvas)canvas;
            // Only a canvas attached here has its AISShape shapes removed from the "AIS" layer.
            if (_Canvases.Remove(c))
                c.GetLayer("AIS").Remove(typeof(AISShape));
        }

        private static void StableSort<T>(List<T> list, Comparison<T> order)
        {
            // List.Sort is not stable, so ties are broken by each item's index in this copy taken
            // before sorting; IndexOf scans the list, so each tie costs a linear search.
            List<T> original = new List<T>(list);
            list.Sort(delegate(T a, T b)
            {
                int c = order(a, b);
                return c != 0 ? c : original.IndexOf(a).CompareTo(original.IndexOf(b));
            });
        }

        private static string RangeText(double meters)
        {
            // MaxValue stands for an unknown range and shows as "-"; other ranges use the format
            // DistFmt picks for them.
            return meters == double.MaxValue ? "-" : string.Format(NauticalFormatProvider.Instance, NauticalFormatProvider.DistFmt(meters), meters);
        }

        private void ShipsChanged()
        {
            // Every attached canvas is redrawn before the event is raised.
            foreach (Canvas canvas in _Canvases)
                canvas.Redraw();
            if (AISUpdateEvent != null)
                AISUpdateEvent(this, new AISUpdateDataEventArgs());
        }
    }
}
