using System;

namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public class ShowBoatEventArgs : System.EventArgs
    {
    }
}
