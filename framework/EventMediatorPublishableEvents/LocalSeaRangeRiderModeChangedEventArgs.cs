using System;

namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public class LocalSeaRangeRiderModeChangedEventArgs : System.EventArgs
    {
    }
}
