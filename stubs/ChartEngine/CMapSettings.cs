// Stand-in for the C-Map chart settings of one chart view: plain values the engine draws with.
using System.Reflection;
using Torrimex.Obdatra.SharedLocalModules;

namespace Torrimex.Obdatra.Applications.Chart.CMap
{
    public class CMapSettings : IChartSettings
    {
        private bool _ShowBoat = true;
        public bool ShowBoat
        {
            get { return _ShowBoat; }
            set { _ShowBoat = value; }
        }

        private VesselOffsetEnum _VesselOffset;
        public VesselOffsetEnum VesselOffset
        {
            get { return _VesselOffset; }
            set { _VesselOffset = value; }
        }

        private Orientation _Orientation;
        public Orientation Orientation
        {
            get { return _Orientation; }
            set { _Orientation = value; }
        }

        private VesselGraphics _VesselGraphics;
        public VesselGraphics VesselGraphics
        {
            get { return _VesselGraphics; }
            set { _VesselGraphics = value; }
        }

        private bool _GuardZone;
        public bool GuardZone
        {
            get { return _GuardZone; }
            set { _GuardZone = value; }
        }

        private bool _PredictorLine = true;
        public bool PredictorLine
        {
            get { return _PredictorLine; }
            set { _PredictorLine = value; }
        }

        private ChartDetail _Detail;
        public ChartDetail Detail
        {
            get { return _Detail; }
            set { _Detail = value; }
        }

        private bool _TwoShades;
        public bool TwoShades
        {
            get { return _TwoShades; }
            set { _TwoShades = value; }
        }

        private bool _SafeContour;
        public bool SafeContour
        {
            get { return _SafeContour; }
            set { _SafeContour = value; }
        }

        private bool _SafeSoundings;
        public bool SafeSoundings
        {
            get { return _SafeSoundings; }
            set { _SafeSoundings = value; }
        }

        private bool _ShowMapBoundaries;
        public bool ShowMapBoundaries
        {
            get { return _ShowMapBoundaries; }
            set { _ShowMapBoundaries = value; }
        }

        private bool _LatLonGrid;
        public bool LatLonGrid
        {
            get { return _LatLonGrid; }
            set { _LatLonGrid = value; }
        }

        private bool _LightSectorsOn = true;
        public bool LightSectorsOn
        {
            get { return _LightSectorsOn; }
            set { _LightSectorsOn = value; }
        }

        private bool _LightsInfo = true;
        public bool LightsInfo
        {
            get { return _LightsInfo; }
            set { _LightsInfo = value; }
        }

        private bool _ChartText = true;
        public bool ChartText
        {
            get { return _ChartText; }
            set { _ChartText = value; }
        }

        private bool _ShowTrack = true;
        public bool ShowTrack
        {
            get { return _ShowTrack; }
            set { _ShowTrack = value; }
        }

        private bool _ObjectInfo = true;
        public bool ObjectInfo
        {
            get { return _ObjectInfo; }
            set { _ObjectInfo = value; }
        }

        private bool _PhotoOverlay;
        public bool PhotoOverlay
        {
            get { return _PhotoOverlay; }
            set { _PhotoOverlay = value; }
        }

        private bool _TidesCurrents = true;
        public bool TidesCurrents
        {
            get { return _TidesCurrents; }
            set { _TidesCurrents = value; }
        }

        private bool _PortsMarinas = true;
        public bool PortsMarinas
        {
            get { return _PortsMarinas; }
            set { _PortsMarinas = value; }
        }

        private bool _RoadsPOI;
        public bool RoadsPOI
        {
            get { return _RoadsPOI; }
            set { _RoadsPOI = value; }
        }

        private bool _GMDSSAreas;
        public bool GMDSSAreas
        {
            get { return _GMDSSAreas; }
            set { _GMDSSAreas = value; }
        }

        private bool _SARStations;
        public bool SARStations
        {
            get { return _SARStations; }
            set { _SARStations = value; }
        }

        private bool _Terrain;
        public bool Terrain
        {
            get { return _Terrain; }
            set { _Terrain = value; }
        }

        private bool _RadarOverlay;
        public bool RadarOverlay
        {
            get { return _RadarOverlay; }
            set { _RadarOverlay = value; }
        }

        private int _RadarOpacity = 50;
        public int RadarOpacity
        {
            get { return _RadarOpacity; }
            set { _RadarOpacity = value; }
        }

        private bool _ShowMarpaTargets = true;
        public bool ShowMarpaTargets
        {
            get { return _ShowMarpaTargets; }
            set { _ShowMarpaTargets = value; }
        }

        private bool _ShowMarpaTargetData;
        public bool ShowMarpaTargetData
        {
            get { return _ShowMarpaTargetData; }
            set { _ShowMarpaTargetData = value; }
        }

        private bool _ShowCPA;
        public bool ShowCPA
        {
            get { return _ShowCPA; }
            set { _ShowCPA = value; }
        }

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
