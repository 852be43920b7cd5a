using System;

namespace Torrimex.Obdatra.SharedLocalModules
{
    public class Chart3DHandler
    {
        public void Suspend() { }
        public void Resume() { }
    }
}
