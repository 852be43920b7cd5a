using System;

namespace Torrimex.Obdatra.UICanvas.InteractionHandlers
{
    public class CascadingIH : global::Torrimex.Obdatra.UICanvas.InteractionHandler
    {
        public CascadingIH(InteractionHandler[] handlers) { }
        public CascadingIH(InteractionHandler[] handlers, bool flag) { }
    }
}
