using System;

namespace Torrimex.Obdatra.ServerStatusTracking
{
    public class NodeStatusRegister
    {
        public static NodeStatusRegister Instance { get; }
        public bool Online { get; }
    }
}
