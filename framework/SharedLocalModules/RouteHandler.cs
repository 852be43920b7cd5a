using System;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.RoutesTracks;

namespace Torrimex.Obdatra.SharedLocalModules
{
    public class RouteHandler
    {
        public event Action<Guid> RouteChanged;
        public event Action<Guid> RouteDeleted;
        public GlobePoint SelectedRoutePointPosition { get; }
        public Route Route(Guid routeID) { throw new NotImplementedException(); }
        public RoutePoint ActiveRoutePoint() { throw new NotImplementedException(); }
        public bool BeginEditRoute(Guid routeID) { throw new NotImplementedException(); }
        public RenamingResult ChangeRouteName(Guid routeID, string name) { throw new NotImplementedException(); }
        public Guid CopyRoute(Guid routeID, string name) { throw new NotImplementedException(); }
        public int CountWaypointReferences(Guid waypointID) { throw new NotImplementedException(); }
        public Guid[] WaypointReferences(Guid waypointID) { throw new NotImplementedException(); }
        public Guid CreateRoute(string name) { throw new NotImplementedException(); }
        public bool DeleteRoute(Guid routeID, bool flag) { throw new NotImplementedException(); }
        public void DeleteRoutePoint(Guid routeID, Guid routePointID) { }
        public Guid InsertRoutePoint(Guid routeID, int index, GlobePoint pos, Guid waypointID) { throw new NotImplementedException(); }
        public void MoveRoutePoint(Guid routeID, Guid routePointID, GlobePoint pos) { }
        public bool SwapRoutePoints(Route route, int index1, int index2) { throw new NotImplementedException(); }
        public bool ReverseRoute(Guid routeID) { throw new NotImplementedException(); }
        public string GenerateName(string prefix) { throw new NotImplementedException(); }
        public Guid[] GetCachedRouteIDs(bool flag) { throw new NotImplementedException(); }
        public Guid[] GetDisplayedRouteIDs() { throw new NotImplementedException(); }
        public void Show(Guid routeID, string settingsID) { }
        public void Hide(Guid routeID, string settingsID) { }
        public void ShowRoutesSharingWaypoint(Guid waypointID, string settingsID) { }
        public void NormalizeRouteLib() { }
        public void RefreshCache() { }
        public void UncacheHiddenRoutes() { }
        public void RetrieveRoutes(RouteQueryType queryType, string filter) { }
    }
}
