/*
 * Dialog size names; ObdatraTheme.GetSize treats only Widest specially.
 */
namespace Torrimex.Obdatra.UI
{
    public enum ThemeSize
    {
        Widest,
        NavTextboxEditDialog
    }
}
