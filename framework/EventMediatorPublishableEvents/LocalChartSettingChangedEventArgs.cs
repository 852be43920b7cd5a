using System;

namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public class LocalChartSettingChangedEventArgs : System.EventArgs
    {
    }
}
