namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public class LocalSTCRangeEventArgs : MediatorEventArgs
    {
        public LocalSTCRangeEventArgs(byte value) : base(value) { }
    }
}
