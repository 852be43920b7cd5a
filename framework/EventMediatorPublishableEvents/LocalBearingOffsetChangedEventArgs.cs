/*
 * Event whose only value is the ushort offset passed to its constructor.
 */
namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public class LocalBearingOffsetChangedEventArgs : MediatorEventArgs
    {
        public LocalBearingOffsetChangedEventArgs(ushort offset) : base(offset) { }
    }
}
