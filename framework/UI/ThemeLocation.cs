/*
 * Named dialog locations; ObdatraTheme.GetLocation returns one fixed point for every value.
 */
namespace Torrimex.Obdatra.UI
{
    public enum ThemeLocation
    {
        NavTextboxEditDialog
    }
}
