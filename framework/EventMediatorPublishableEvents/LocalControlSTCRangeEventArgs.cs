using System;

namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public class LocalControlSTCRangeEventArgs : System.EventArgs
    {
    }
}
