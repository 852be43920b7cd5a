/*
 * Event data with no members; the event itself is the whole message.
 */
namespace Torrimex.Obdatra.SharedLocalModules.AIS
{
    public class AISUpdateDataEventArgs : System.EventArgs
    {
    }
}
