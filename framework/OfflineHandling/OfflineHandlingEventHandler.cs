using System;

namespace Torrimex.Obdatra.OfflineHandling
{
    public class OfflineHandlingEventHandler
    {
        public OfflineHandlingEventHandler(System.EventHandler handler, bool flag) { }
        public System.EventHandler EventHandler { get; }
    }
}
