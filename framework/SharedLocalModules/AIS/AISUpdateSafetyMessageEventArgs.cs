/*
 * Event data with no members; a raised event carries no payload.
 */
namespace Torrimex.Obdatra.SharedLocalModules.AIS
{
    public class AISUpdateSafetyMessageEventArgs : System.EventArgs
    {
    }
}
