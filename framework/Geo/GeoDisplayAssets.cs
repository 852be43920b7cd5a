/*
 * Holds KiteGuardZone, a compile-time copy of the constant SharedUI.Pen.GuardZone.
 */
namespace Torrimex.Obdatra.Geo
{
    public static class GeoDisplayAssets
    {
        public const int KiteGuardZone = SharedUI.Pen.GuardZone;
    }
}
