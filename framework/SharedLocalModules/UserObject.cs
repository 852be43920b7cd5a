using System;
using Torrimex.Obdatra.Geo;
using Torrimex.Toolkit.AbstractNavClasses;

namespace Torrimex.Obdatra.SharedLocalModules
{
    public class UserObject : global::Torrimex.Obdatra.Geo.IPosition
    {
        public Guid ID { get; }
        public string Name { get; }
        public string Notes { get; }
        public GlobePoint Position { get; }
        public bool Display { get; }
        public bool AutoDelete { get; }
        public byte ColorID { get; }
        public string ImageID { get; }
        public ObjectFlags Flags { get; }
        public short GRI { get; }
        public TDPair TDPair { get; }
        public DateTime TimeCreated { get; }
        public Depth Depth { get; }
        public Temperature WaterTemperature { get; }
        public GlobeArea Geometry { get; }
        public GlobeArea WarningZones { get; }
        public Distance WarningZonesRadius { get; }
        public bool OneOf(UserObjectFlags flags) { throw new NotImplementedException(); }
    }
}
