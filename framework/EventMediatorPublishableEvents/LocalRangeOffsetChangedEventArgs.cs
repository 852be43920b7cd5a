using System;

namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public class LocalRangeOffsetChangedEventArgs : System.EventArgs
    {
    }
}
