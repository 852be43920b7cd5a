/*
 * Pointing-device features; CursorManager.MissingFeature reports StickyMouseMove as missing.
 */
namespace Torrimex.Obdatra.UICanvas
{
    public enum CursorFeature
    {
        StickyMouseMove
    }
}
