using System;

namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public class ChartSettingChangedEventArgs : System.EventArgs
    {
    }
}
