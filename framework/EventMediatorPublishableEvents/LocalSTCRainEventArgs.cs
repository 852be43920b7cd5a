using System;

namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public class LocalSTCRainEventArgs : System.EventArgs
    {
    }
}
