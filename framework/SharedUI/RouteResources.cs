using System;

namespace Torrimex.Obdatra.SharedUI
{
    public class RouteResources
    {
        public static RouteResources Instance(DraggableHandleType type) { throw new NotImplementedException(); }
        public void SetPalette() { }
    }
}
