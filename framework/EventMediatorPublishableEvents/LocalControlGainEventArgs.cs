/*
 * Event whose only value is the int mode passed to its constructor.
 */
namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public class LocalControlGainEventArgs : MediatorEventArgs
    {
        public LocalControlGainEventArgs(int mode) : base(mode) { }
    }
}
