/*
 * Event whose only value is the bool toSet passed to its constructor.
 */
namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public class LocalSeaRangeRiderModeChangedEventArgs : MediatorEventArgs
    {
        public LocalSeaRangeRiderModeChangedEventArgs(bool toSet) : base(toSet) { }
    }
}
