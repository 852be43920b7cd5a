namespace Torrimex.Obdatra.SharedUI
{
    /// <summary>
    /// Ids of the theme's fonts (Palette.GetFont).
    /// </summary>
    public static class Font
    {
        public const int Label = 1;
        public const int GeneralPane = 2;
    }
}
