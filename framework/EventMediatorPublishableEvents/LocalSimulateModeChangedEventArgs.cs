using System;

namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public class LocalSimulateModeChangedEventArgs : System.EventArgs
    {
    }
}
