/*
 * Event whose only value is the int mode passed to its constructor.
 */
namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public class LocalControlSTCSeaEventArgs : MediatorEventArgs
    {
        public LocalControlSTCSeaEventArgs(int mode) : base(mode) { }
    }
}
