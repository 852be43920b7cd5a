using System;
using Torrimex.Obdatra.Applications.Common;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.SharedUI;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.Applications.AbstractChart
{
    public class ChartViewHandler : global::Torrimex.Obdatra.UICanvas.IViewHandler, System.IDisposable
    {
        public ChartViewHandler(ChartCanvas canvas) { }
        public void Push(ViewDef view, InteractionHandler handler) { }
        public void Pop() { }
        public ViewDef CurrentView { get; }
        public InteractionHandler CurrentInteractionHandler { get; }
        public int Depth { get; }
        public void Dispose() { }
        public AbstractUIMediator UIMediator { get; set; }
        public GlobePoint MarkerPosition { get; set; }
        public int Find(string viewID) { throw new NotImplementedException(); }
        public void Select(Guid routeID, Guid routePointID, Guid waypointID) { }
        public void Deselect() { }
        public RouteSaveInfo FinishEditRoute(RouteShape routeShape) { throw new NotImplementedException(); }
        public UserObject FirstUserObjectAt(GlobePoint pos) { throw new NotImplementedException(); }
        public UserObjectShape FirstUserObjectShapeAt(GlobePoint pos) { throw new NotImplementedException(); }
        public IShape WaypointReference(Guid waypointID) { throw new NotImplementedException(); }
        public bool IsWaypointActive(Guid waypointID) { throw new NotImplementedException(); }
        public bool IsWaypointOnChart(Guid waypointID) { throw new NotImplementedException(); }
        public bool IsWaypointReferenced(Guid waypointID) { throw new NotImplementedException(); }
        public bool IsRouteOnChart(Guid routeID) { throw new NotImplementedException(); }
        public void LinkVisibleRoutePoints(Guid waypointID, GlobePoint pos) { }
        public void ShowUserObjectShape(Guid id) { }
        public void ShowRouteShape(Guid id) { }
        public void ShowTrackShape(Guid id) { }
        public void BrowseSelectedRoute(int adjustment) { }
        public void ReturnToMainMenu() { }
        public Canvas Canvas { get; }
        public void SetMenuMode(bool menuMode) { }
    }
}
