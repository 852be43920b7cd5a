using System;

namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public class LocalMultipleInstancesResponseEventArgs : System.EventArgs
    {
    }
}
