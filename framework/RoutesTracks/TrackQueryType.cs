/*
 * Ways to query tracks; Name is the only member.
 */
namespace Torrimex.Obdatra.RoutesTracks
{
    public enum TrackQueryType
    {
        Name
    }
}
