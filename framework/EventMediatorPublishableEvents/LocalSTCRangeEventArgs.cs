using System;

namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public class LocalSTCRangeEventArgs : System.EventArgs
    {
    }
}
