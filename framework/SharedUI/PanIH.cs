using System;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.SharedUI
{
    public class PanIH : global::Torrimex.Obdatra.UICanvas.InteractionHandler
    {
        public PanIH() { }
        public void Stop() { }
    }
}
