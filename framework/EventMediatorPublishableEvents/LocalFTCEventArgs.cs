/*
 * Event whose only value is the byte passed to its constructor.
 */
namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public class LocalFTCEventArgs : MediatorEventArgs
    {
        public LocalFTCEventArgs(byte value) : base(value) { }
    }
}
