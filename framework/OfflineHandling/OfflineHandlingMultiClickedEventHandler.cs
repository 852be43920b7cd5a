using System;
using Torrimex.Obdatra.Common.UI;

namespace Torrimex.Obdatra.OfflineHandling
{
    public class OfflineHandlingMultiClickedEventHandler
    {
        public OfflineHandlingMultiClickedEventHandler(MultiClickedEventHandler handler, bool flag) { }
        public MultiClickedEventHandler EventHandler { get; }
    }
}
