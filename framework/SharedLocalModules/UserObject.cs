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
            ID = Guid.NewGuid();
            Position = position;
            Name = name;
            Notes = notes ?? string.Empty;
            UserFlags = flags;
            AutoDelete = autoDelete;
            ImageID = ChartIcons.DefaultKey;
            ColorID = 1;
            GRI = -1;
            TimeCreated = DateTime.UtcNow;
            VoyageHandler voyage = SharedModuleManager.VoyageHandler;
            bool atVessel = (flags & UserObjectFlags.MOB) != 0 || position.ExactlyEquals(voyage.Position);
            _Depth = atVessel ? voyage.Depth : Depth.Unknown;
            _WaterTemperature = atVessel ? voyage.WaterTemperature : Temperature.Unknown;
        }

        public Guid ID { get; }
        public string Name { get; internal set; }
        public string Notes { get; internal set; }
        public GlobePoint Position { get; internal set; }
        public bool Display { get { return !OneOf(UserObjectFlags.UserHidden); } }
        public bool AutoDelete { get; internal set; }
        public byte ColorID { get; internal set; }
        public string ImageID { get; internal set; }
        public ObjectFlags Flags { get { return ObjectFlags.AllowCache; } }
        public short GRI { get; internal set; }
        public TDPair TDPair { get; internal set; }
        public DateTime TimeCreated { get; }
        public Depth Depth { get { return _Depth; } }
        public Temperature WaterTemperature { get { return _WaterTemperature; } }
        public GlobeArea Geometry { get { return null; } }
        public GlobeArea WarningZones { get; internal set; }
        internal UserObjectFlags UserFlags { get; set; }

        public Distance WarningZonesRadius
        {
            get
            {
                Circle zone = WarningZones as Circle;
                return zone == null ? Distance.Zero : zone.Radius;
            }
        }

        public bool OneOf(UserObjectFlags flags)
        {
            return (UserFlags & flags) != 0;
        }
    }
}
