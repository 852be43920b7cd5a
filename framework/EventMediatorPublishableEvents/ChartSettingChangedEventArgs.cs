/*
 * Mediator event for a changed chart setting; it passes its group, method name and value unchanged
 * to the MediatorEventArgs constructor.
 */
namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public class ChartSettingChangedEventArgs : MediatorEventArgs
    {
        public ChartSettingChangedEventArgs(string group, string methodName, object value) : base(group, methodName, value) { }
    }
}
