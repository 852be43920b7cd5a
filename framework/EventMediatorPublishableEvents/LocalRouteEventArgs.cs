using System;

namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public class LocalRouteEventArgs : System.EventArgs
    {
    }
}
