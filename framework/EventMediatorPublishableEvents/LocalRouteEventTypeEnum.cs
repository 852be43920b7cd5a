/*
 * Kinds of local route event; Saved is the only member.
 */
namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public enum LocalRouteEventTypeEnum
    {
        Saved
    }
}
