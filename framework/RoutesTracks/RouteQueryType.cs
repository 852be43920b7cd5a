/*
 * Ways to query routes; Name is the only member.
 */
namespace Torrimex.Obdatra.RoutesTracks
{
    public enum RouteQueryType
    {
        Name
    }
}
