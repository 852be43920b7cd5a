using System;

namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public class LocalGainRangeRiderModeChangedEventArgs : System.EventArgs
    {
    }
}
