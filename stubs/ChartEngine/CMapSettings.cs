// Stand-in for the C-Map chart settings of one chart view: plain values the engine draws with.
using System.Reflection;
using Torrimex.Obdatra.SharedLocalModules;

namespace Torrimex.Obdatra.Applications.Chart.CMap
{
    public class CMapSettings : IChartSettings
    {
        public bool ShowBoat { get; set; } = true;
        public VesselOffsetEnum VesselOffset { get; set; }
        public Orientation Orientation { get; set; }
        public VesselGraphics VesselGraphics { get; set; }
        public bool GuardZone { get; set; }
        public bool PredictorLine { get; set; } = true;
        public ChartDetail Detail { get; set; }
        public bool TwoShades { get; set; }
        public bool SafeContour { get; set; }
        public bool SafeSoundings { get; set; }
        public bool ShowMapBoundaries { get; set; }
        public bool LatLonGrid { get; set; }
        public bool LightSectorsOn { get; set; } = true;
        public bool LightsInfo { get; set; } = true;
        public bool ChartText { get; set; } = true;
        public bool ShowTrack { get; set; } = true;
        public bool ObjectInfo { get; set; } = true;
        public bool PhotoOverlay { get; set; }
        public bool TidesCurrents { get; set; } = true;
        public bool PortsMarinas { get; set; } = true;
        public bool RoadsPOI { get; set; }
        public bool GMDSSAreas { get; set; }
        public bool SARStations { get; set; }
        public bool Terrain { get; set; }
        public bool RadarOverlay { get; set; }
        public int RadarOpacity { get; set; } = 50;
        public bool ShowMarpaTargets { get; set; } = true;
        public bool ShowMarpaTargetData { get; set; }
        public bool ShowCPA { get; set; }

        public void CopyTo(IChartSettings target)
        {
            foreach (PropertyInfo property in typeof(IChartSettings).GetProperties())
            {
                property.SetValue(target, property.GetValue(this));
            }
        }

        /// <summary>
        /// The engine draws safe-depth shading with its safety contour and light sectors with their light
        /// descriptions: it keeps each pair's second setting equal to the first.
        /// </summary>
        public void ApplyFixedSettings()
        {
            SafeContour = TwoShades;
            LightsInfo = LightSectorsOn;
        }
    }
}
