/*
 * Makes a view's interaction handler from its view handler; a ViewDef may hold one.
 */
namespace Torrimex.Obdatra.UICanvas
{
    public delegate InteractionHandler InteractionHandlerCreator(IViewHandler vh);
}
