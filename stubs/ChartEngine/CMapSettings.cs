using System;
using Torrimex.Obdatra.SharedLocalModules;

namespace Torrimex.Obdatra.Applications.Chart.CMap
{
    public class CMapSettings : IChartSettings
    {
        public bool ShowBoat { get; set; }
        public VesselOffsetEnum VesselOffset { get; set; }
        public Orientation Orientation { get; set; }
        public VesselGraphics VesselGraphics { get; set; }
        public bool GuardZone { get; set; }
        public bool PredictorLine { get; set; }
        public ChartDetail Detail { get; set; }
        public bool TwoShades { get; set; }
        public bool SafeContour { get; set; }
        public bool SafeSoundings { get; set; }
        public bool ShowMapBoundaries { get; set; }
        public bool LatLonGrid { get; set; }
        public bool LightSectorsOn { get; set; }
        public bool LightsInfo { get; set; }
        public bool ChartText { get; set; }
        public bool ShowTrack { get; set; }
        public bool ObjectInfo { get; set; }
        public bool PhotoOverlay { get; set; }
        public bool TidesCurrents { get; set; }
        public bool PortsMarinas { get; set; }
        public bool RoadsPOI { get; set; }
        public bool GMDSSAreas { get; set; }
        public bool SARStations { get; set; }
        public bool Terrain { get; set; }
        public bool RadarOverlay { get; set; }
        public int RadarOpacity { get; set; }
        public bool ShowMarpaTargets { get; set; }
        public bool ShowMarpaTargetData { get; set; }
        public bool ShowCPA { get; set; }
        public void CopyTo(IChartSettings target) { }
        public void ApplyFixedSettings() { }
    }
}
