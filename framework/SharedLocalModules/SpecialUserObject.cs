/*
 * Kinds of special user object; Waypoint is the single kind.
 */
namespace Torrimex.Obdatra.SharedLocalModules
{
    public enum SpecialUserObject
    {
        Waypoint
    }
}
