using System;

namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public class LocalBearingOffsetChangedEventArgs : System.EventArgs
    {
    }
}
