using System;

namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public class LocalGainEventArgs : System.EventArgs
    {
    }
}
