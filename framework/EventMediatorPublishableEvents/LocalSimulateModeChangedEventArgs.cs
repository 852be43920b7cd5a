/*
 * Event whose only value is the bool simulate passed to its constructor.
 */
namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public class LocalSimulateModeChangedEventArgs : MediatorEventArgs
    {
        public LocalSimulateModeChangedEventArgs(bool simulate) : base(simulate) { }
    }
}
