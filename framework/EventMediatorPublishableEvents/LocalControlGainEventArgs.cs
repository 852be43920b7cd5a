using System;

namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public class LocalControlGainEventArgs : System.EventArgs
    {
    }
}
