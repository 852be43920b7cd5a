/*
 * Event whose only value is the bool toSet passed to its constructor.
 */
namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public class LocalGainRangeRiderModeChangedEventArgs : MediatorEventArgs
    {
        public LocalGainRangeRiderModeChangedEventArgs(bool toSet) : base(toSet) { }
    }
}
