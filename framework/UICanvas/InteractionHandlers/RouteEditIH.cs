using System;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedUI;

namespace Torrimex.Obdatra.UICanvas.InteractionHandlers
{
    public class RouteEditIH : global::Torrimex.Obdatra.UICanvas.InteractionHandler
    {
        public RouteEditIH(RouteShape shape, string layerName) { }
        public bool Snap { get; set; }
        public GlobePoint CurrentPosition { get; set; }
        public PolylineEditMode Mode { get; set; }
        public bool ClickHold { get; set; }
        public bool SelectMultiple { get; set; }
        public bool MouseOver { get; set; }
        public bool RedrawOnMouseMoveEnabled { get; set; }
    }
}
