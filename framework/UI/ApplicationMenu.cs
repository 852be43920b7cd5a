/*
 * Application menu names, looked up by ToString in Menus.xml.
 */
namespace Torrimex.Obdatra.UI
{
    public enum ApplicationMenu
    {
        Chart
    }
}
