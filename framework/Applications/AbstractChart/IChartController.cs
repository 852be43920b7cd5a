using System;

namespace Torrimex.Obdatra.Applications.AbstractChart
{
    /// <summary>
    /// What the chart view handler asks of the pane's controller: the panels of a route edit it starts,
    /// the refresh of its open dialogs when a route, waypoint or track changes or goes, and of its voyage buttons.
    /// </summary>
    public interface IChartController
    {
        void UpdateButtonStates();
        void GoToCreateRouteContextPanel();
        void GoToEditRouteContextPanel(bool snap);
        void UpdateRouteDialog(Guid routeID);
        void RemoveRouteDialog(Guid routeID);
        void UpdateUserObjectDialog(Guid wpid);
        void RemoveUserObjectDialog(Guid wpid);
        void UpdateTrackDialog(Guid id);
    }
}
