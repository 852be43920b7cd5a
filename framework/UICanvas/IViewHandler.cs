/*
 * The owner of a canvas's views: a view is pushed with its interaction handler and popped, and the
 * current view and handler can be read.
 */
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.UICanvas
{
    public interface IViewHandler
    {
        Canvas Canvas { get; }
        ViewDef CurrentView { get; }
        InteractionHandler CurrentInteractionHandler { get; }
        int Depth { get; }
        void SetMenuMode(bool menuMode);
        void Push(ViewDef view, InteractionHandler handler);
        void Pop();
    }
}
