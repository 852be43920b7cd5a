namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public class LocalControlSTCRangeEventArgs : MediatorEventArgs
    {
        public LocalControlSTCRangeEventArgs(int mode) : base(mode) { }
    }
}
