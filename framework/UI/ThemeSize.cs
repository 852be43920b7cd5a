using Torrimex.Obdatra.Common.UI;

namespace Torrimex.Obdatra.UI
{
    public enum ThemeSize
    {
        Widest,
        NavTextboxEditDialog
    }
}
