/*
 * Event whose only value is the int passed to its constructor.
 */
namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public class LocalRangeOffsetChangedEventArgs : MediatorEventArgs
    {
        public LocalRangeOffsetChangedEventArgs(int value) : base(value) { }
    }
}
