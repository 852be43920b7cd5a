using System;
using Torrimex.Obdatra.Common.UI;

namespace Torrimex.Obdatra.OfflineHandling
{
    public class OfflineHandlingValueChangedEventHandler
    {
        public OfflineHandlingValueChangedEventHandler(ValueChangedEventHandler handler, bool flag) { }
        public ValueChangedEventHandler EventHandler { get; }
    }
}
