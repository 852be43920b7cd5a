/*
 * Event whose two values are, in order, a method name and a changed chart setting's value.
 */
namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public class LocalChartSettingChangedEventArgs : MediatorEventArgs
    {
        public LocalChartSettingChangedEventArgs(string methodName, object value) : base(methodName, value) { }
    }
}
