using System;

namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public class LocalSTCSeaEventArgs : System.EventArgs
    {
    }
}
