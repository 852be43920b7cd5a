/*
 * Names two user-interface modes, Menu and Pane; Menu has value 0.
 */
namespace Torrimex.Obdatra.Applications.Common
{
    public enum UIMode
    {
        Menu,
        Pane
    }
}
