namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public class LocalSTCRainEventArgs : MediatorEventArgs
    {
        public LocalSTCRainEventArgs(byte value) : base(value) { }
    }
}
