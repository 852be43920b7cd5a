namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public class LocalControlSTCRainEventArgs : MediatorEventArgs
    {
        public LocalControlSTCRainEventArgs(int mode) : base(mode) { }
    }
}
