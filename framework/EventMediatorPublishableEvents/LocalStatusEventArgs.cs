using System;

namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public class LocalStatusEventArgs : System.EventArgs
    {
    }
}
