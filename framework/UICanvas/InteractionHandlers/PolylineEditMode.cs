/*
 * Modes read by RouteEditIH; in Default it ignores mouse presses.
 */
namespace Torrimex.Obdatra.UICanvas.InteractionHandlers
{
    public enum PolylineEditMode
    {
        Default,
        Add,
        Split,
        Merge,
        Edit,
        AddAfter
    }
}
