/*
 * Event whose only value is the byte passed to its constructor.
 */
namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public class LocalSTCSeaEventArgs : MediatorEventArgs
    {
        public LocalSTCSeaEventArgs(byte value) : base(value) { }
    }
}
