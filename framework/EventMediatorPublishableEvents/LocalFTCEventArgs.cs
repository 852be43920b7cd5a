using System;

namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public class LocalFTCEventArgs : System.EventArgs
    {
    }
}
