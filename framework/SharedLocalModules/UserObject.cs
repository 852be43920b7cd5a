using System;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedUI;

namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>
    /// A user waypoint. An auto-delete one (made for a route point) stops being so once the user names it,
    /// writes notes or gives it a warning zone.
    /// </summary>
    public class UserObject : IPosition
    {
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
        public Depth Depth { get { return Depth.Unknown; } }
        public Temperature WaterTemperature { get { return Temperature.Unknown; } }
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
