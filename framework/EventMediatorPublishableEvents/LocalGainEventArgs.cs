/*
 * Event whose only value is the byte passed to its constructor.
 */
namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public class LocalGainEventArgs : MediatorEventArgs
    {
        public LocalGainEventArgs(byte value) : base(value) { }
    }
}
