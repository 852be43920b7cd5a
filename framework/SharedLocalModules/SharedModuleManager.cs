using System;
using Torrimex.Obdatra.SharedLocalModules.AIS;

namespace Torrimex.Obdatra.SharedLocalModules
{
    public static class SharedModuleManager
    {
        public static VoyageHandler VoyageHandler { get; }
        public static SelectionHandler SelectionHandler { get; }
        public static RouteHandler RouteHandler { get; }
        public static UserObjectHandler UserObjectHandler { get; }
        public static TrackHandler TrackHandler { get; }
        public static ChartHandler ChartHandler { get; }
        public static RadarHandler RadarHandler { get; }
        public static RadarSpokeHandler RadarSpokeHandler { get; }
        public static RadarTargetHandler RadarTargetHandler { get; }
        public static RadarTestPatternGenerator RadarTestPatternGenerator { get; }
        public static AISHandler AISHandler { get; }
        public static TidesHandler TidesHandler { get; }
        public static Chart3DHandler Chart3DHandler { get; }
        public static LeaseHandler LeaseHandler { get; }
        public static AnchorHandler AnchorHandler { get; }
        public static NavSettingsHandler NavSettingsHandler { get; }
        public static UIModeHandler UIModeHandler { get; }
        public static VesselSpecHandler VesselSpecHandler { get; }
    }
}
