/*
 * Event whose only value is a RadarStatusEnum; aliases of one state give the same value.
 */
namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public class LocalStatusEventArgs : MediatorEventArgs
    {
        public LocalStatusEventArgs(RadarStatusEnum status) : base(status) { }
    }
}
