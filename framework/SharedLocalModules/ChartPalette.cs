/*
 * Palette choices; ChartHandler only stores the chosen one in its ChartPalette property.
 */
namespace Torrimex.Obdatra.SharedLocalModules
{
    public enum ChartPalette
    {
        Day,
        Dusk,
        Night
    }
}
