using System;

namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public class LocalControlSTCRainEventArgs : System.EventArgs
    {
    }
}
