/*
 * The full set of chart display settings held for one settings id, plus CopyTo to pass them to
 * another object. In ChartHandler each id owns a CMapSettings store. Its SettingsDispatcher
 * implements this same interface, so every setter both stores the value and notifies. A
 * dispatcher's CopyTo copies from the store without notifying.
 */
namespace Torrimex.Obdatra.SharedLocalModules
{
    public interface IChartSettings
    {
        bool ShowBoat { get; set; }
        VesselOffsetEnum VesselOffset { get; set; }
        Orientation Orientation { get; set; }
        VesselGraphics VesselGraphics { get; set; }
        bool GuardZone { get; set; }
        bool PredictorLine { get; set; }
        ChartDetail Detail { get; set; }
        bool TwoShades { get; set; }
        bool SafeContour { get; set; }
        bool SafeSoundings { get; set; }
        bool ShowMapBoundaries { get; set; }
        bool LatLonGrid { get; set; }
        bool LightSectorsOn { get; set; }
        bool LightsInfo { get; set; }
        bool ChartText { get; set; }
        bool ShowTrack { get; set; }
        bool ObjectInfo { get; set; }
        bool PhotoOverlay { get; set; }
        bool TidesCurrents { get; set; }
        bool PortsMarinas { get; set; }
        bool RoadsPOI { get; set; }
        bool GMDSSAreas { get; set; }
        bool SARStations { get; set; }
        bool Terrain { get; set; }
        bool RadarOverlay { get; set; }
        int RadarOpacity { get; set; }
        bool ShowMarpaTargets { get; set; }
        bool ShowMarpaTargetData { get; set; }
        bool ShowCPA { get; set; }
        void CopyTo(IChartSettings target);
    }
}
