/*
 * Holds one waypoint's state. Every setter is internal, so changes come through the handler, which
 * also raises the change events. The constructor fixes the ID, the creation time and a snapshot of
 * depth and water temperature read from the shared VoyageHandler; later changes to the vessel
 * never reach them. The flags are kept as one UserObjectFlags value that OneOf tests and Display
 * reads.
 */
using System;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedUI;

namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>
    /// A user waypoint. An auto-delete one (made for a route point) stops being so once the user names it,
    /// writes notes or gives it a warning zone. One made at the vessel (a MOB always is) keeps the vessel's depth and
    /// water temperature of the moment it was made.
    /// </summary>
    public class UserObject : IPosition
    {
        private readonly Depth _Depth;
        private readonly Temperature _WaterTemperature;

        internal UserObject(GlobePoint position, string name, string notes, UserObjectFlags flags, bool autoDelete)
        {
            _ID = Guid.NewGuid();
            Position = position;
            Name = name;
            // Null notes become empty, so code reading Notes.Length, as the handler does, never
            // meets null.
            Notes = notes == null ? string.Empty : notes;
            UserFlags = flags;
            AutoDelete = autoDelete;
            ImageID = ChartIcons.DefaultKey;
            ColorID = 1;
            // -1 goes with an empty TDPair, just as Move by position sets them; Move by time
            // differences sets both.
            GRI = -1;
            _TimeCreated = DateTime.UtcNow;
            VoyageHandler voyage = SharedModuleManager.VoyageHandler;
            // MOB forces the snapshot whatever the position. Otherwise the position must equal the
            // vessel's exactly, so a point a fraction away gets Unknown depth and temperature.
            bool atVessel = (flags & UserObjectFlags.MOB) != 0 || position.ExactlyEquals(voyage.Position);
            _Depth = atVessel ? voyage.Depth : Depth.Unknown;
            _WaterTemperature = atVessel ? voyage.WaterTemperature : Temperature.Unknown;
        }

        private readonly Guid _ID;
        public Guid ID
        {
            get { return _ID; }
        }

        private string _Name;
        public string Name
        {
            get { return _Name; }
            internal set { _Name = value; }
        }

        private string _Notes;
        public string Notes
        {
            get { return _Notes; }
            internal set { _Notes = value; }
        }

        private GlobePoint _Position;
        public GlobePoint Position
        {
            get { return _Position; }
            internal set { _Position = value; }
        }

        /// <summary>
        /// Hidden only by the UserHidden bit; no other flag affects it.
        /// </summary>
        public bool Display { get { return !OneOf(UserObjectFlags.UserHidden); } }

        private bool _AutoDelete;
        public bool AutoDelete
        {
            get { return _AutoDelete; }
            internal set { _AutoDelete = value; }
        }

        private byte _ColorID;
        public byte ColorID
        {
            get { return _ColorID; }
            internal set { _ColorID = value; }
        }

        private string _ImageID;
        public string ImageID
        {
            get { return _ImageID; }
            internal set { _ImageID = value; }
        }

        /// <summary>
        /// The same value for every waypoint, whatever its UserFlags.
        /// </summary>
        public ObjectFlags Flags { get { return ObjectFlags.AllowCache; } }

        private short _GRI;
        public short GRI
        {
            get { return _GRI; }
            internal set { _GRI = value; }
        }

        private TDPair _TDPair;
        public TDPair TDPair
        {
            get { return _TDPair; }
            internal set { _TDPair = value; }
        }

        private readonly DateTime _TimeCreated;
        public DateTime TimeCreated
        {
            get { return _TimeCreated; }
        }

        public Depth Depth { get { return _Depth; } }
        public Temperature WaterTemperature { get { return _WaterTemperature; } }
        public GlobeArea Geometry { get { return null; } }

        private GlobeArea _WarningZones;
        public GlobeArea WarningZones
        {
            get { return _WarningZones; }
            internal set { _WarningZones = value; }
        }

        private UserObjectFlags _UserFlags;
        internal UserObjectFlags UserFlags
        {
            get { return _UserFlags; }
            set { _UserFlags = value; }
        }

        public Distance WarningZonesRadius
        {
            get
            {
                // Zero both when there is no zone and when the zone is a GlobeArea other than a
                // Circle.
                Circle zone = WarningZones as Circle;
                return zone == null ? Distance.Zero : zone.Radius;
            }
        }

        /// <summary>
        /// True when any of the given bits is set, not all of them: with only Movable set,
        /// OneOf(MOB | Movable) is true.
        /// </summary>
        public bool OneOf(UserObjectFlags flags)
        {
            return (UserFlags & flags) != 0;
        }
    }
}
