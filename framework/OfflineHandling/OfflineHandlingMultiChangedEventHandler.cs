using System;
using Torrimex.Obdatra.Common.UI;

namespace Torrimex.Obdatra.OfflineHandling
{
    public class OfflineHandlingMultiChangedEventHandler
    {
        public OfflineHandlingMultiChangedEventHandler(MultiChangedEventHandler handler) { }
        public OfflineHandlingMultiChangedEventHandler(MultiChangedEventHandler handler, bool flag) { }
        public MultiChangedEventHandler EventHandler { get; }
    }
}
