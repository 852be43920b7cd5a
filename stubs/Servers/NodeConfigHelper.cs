using System;

namespace Torrimex.Obdatra.ServerStatusTracking
{
    public class NodeConfigHelper
    {
        public static NodeConfigHelper Instance { get; }
        public bool IsMaster { get; }
    }
}
