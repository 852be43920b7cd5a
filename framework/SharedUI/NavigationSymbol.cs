using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;

namespace Torrimex.Obdatra.SharedUI
{
    /// <summary>
    /// The line from the own vessel to the waypoint it is going to (when it follows a route).
    /// </summary>
    public class NavigationSymbol : ShapeBase
    {
        public override bool Contains(IGlobeContext g, GlobePoint pos)
        {
            return false;
        }

        public override void Draw(IGlobeContext g)
        {
            VoyageHandler voyage = SharedModuleManager.VoyageHandler;
            if (!voyage.HasActiveRoute)
            {
                return;
            }
            RoutePoint target = SharedModuleManager.RouteHandler.ActiveRoutePoint();
            if (target != null)
            {
                g.Graphics.DrawLine(SharedShapeResources.Instance.NavigationPen, g.ToDev(voyage.Position), g.ToDev(target.Position));
            }
        }
    }
}
