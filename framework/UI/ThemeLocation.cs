using Torrimex.Obdatra.Common.UI;

namespace Torrimex.Obdatra.UI
{
    public enum ThemeLocation
    {
        NavTextboxEditDialog
    }
}
