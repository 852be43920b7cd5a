/*
 * Event whose two values are, in order, a bool and a settings ID.
 */
namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public class ShowBoatEventArgs : MediatorEventArgs
    {
        public ShowBoatEventArgs(bool value, string settingsID) : base(value, settingsID) { }
    }
}
