using System;
using System.Drawing;
using Torrimex.Obdatra.Applications.AbstractChart.Info;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.SharedUI;
using Torrimex.Obdatra.SharedUI.RangeBearing;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.Applications.AbstractChart
{
    public class ChartCanvas : global::Torrimex.Obdatra.UICanvas.Canvas, global::Torrimex.Obdatra.SharedLocalModules.IMapCanvas
    {
        protected ChartCanvas(string viewName) { }
        protected virtual void DrawChart(IGlobeContext g) { }
        public static double MaxZoomIn { get; }
        public string ViewName { get; }
        public string SettingsID { get; set; }
        public IChartSettings Settings { get; }
        public ChartViewHandler ChartViewHandler { get; }
        public PPIOverlay PPI { get; }
        public ChartViewport Viewport { get; }
        public virtual ITideDiagram TideDiagram { get; }
        public bool IsValid { get; }
        public double Resolution { get; }
        public double ZoomFactor { get; }
        public int BoatSymbol { get; }
        public string DepthUnitLabel { get; }
        public bool ShowBoat { get; set; }
        public bool ObjectInfo { get; }
        public bool GuardZone { get; }
        public bool GuardZoneOnHeading { get; }
        public bool MarpaTargets { get; }
        public bool ShowTargetHistory { get; }
        public bool TidesCurrents { get; }
        public bool RoadsPOI { get; }
        public bool GMDSSAreas { get; }
        public bool SARStations { get; }
        public bool Terrain { get; }
        public bool RadarOverlayActive { get; set; }
        public bool RadarOverlayPreference { get; }
        public void AdjustToRadarRange(Distance range) { }
        public bool AlreadyMaxZoomIn(double factor) { throw new NotImplementedException(); }
        public Rectangle BoundingBox(Route route) { throw new NotImplementedException(); }
        public void GetBestFit(Rectangle bound, out GlobePoint center, out double scale) { throw new NotImplementedException(); }
        public void SetView(double scale, GlobePoint center, Angle azimuth) { }
        public Point CursorZoomCenter() { throw new NotImplementedException(); }
        public Point GetVesselZoomCenter(double factor) { throw new NotImplementedException(); }
        public void UserInitiatedZoom(double factor, Point focus) { }
        public void UserInitiatedPan(CanvasArea area) { }
        public void EndPan() { }
        public void HasResized() { }
        public virtual ChartObjectInfo QuickInfo(GlobePoint pos, bool flag) { throw new NotImplementedException(); }
        public virtual ChartObjectInfo FullInfo(GlobePoint pos) { throw new NotImplementedException(); }
        public void SetPositionInfo(IPositionInfo info) { }
        public void SetChartInfo(IChartInfo info) { }
        public void SetVoyageInfo(IVoyageInfo info) { }
        public void SetRBInfo(IRangeBearingInfo info) { }
        public void SetDiagnosticsTool(IDiagnostics diagnostics) { }
        public string CheckConsistency() { throw new NotImplementedException(); }
        public string Repair() { throw new NotImplementedException(); }
        public void SetPalette() { }
        public void SetPPIPalette(bool flag) { }
    }
}
