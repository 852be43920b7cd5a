using System;

namespace Torrimex.Obdatra.Applications.AbstractChart
{
    /// <summary>
    /// What the chart view handler asks of the pane's controller: the panels of a route edit it starts.
    /// </summary>
    public interface IChartController
    {
        void GoToCreateRouteContextPanel();
        void GoToEditRouteContextPanel(bool snap);
    }
}
