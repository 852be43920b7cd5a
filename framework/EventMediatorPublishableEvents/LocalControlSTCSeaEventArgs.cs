using System;

namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public class LocalControlSTCSeaEventArgs : System.EventArgs
    {
    }
}
