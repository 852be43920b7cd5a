using System;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.SharedUI
{
    public class ZoomIH : global::Torrimex.Obdatra.UICanvas.InteractionHandler
    {
        public ZoomIH() { }
        protected ZoomFrame _Frame;
        protected virtual void Initialize() { }
    }
}
