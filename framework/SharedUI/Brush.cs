namespace Torrimex.Obdatra.SharedUI
{
    /// <summary>
    /// Brush ids: the palette ids of Pen, plus None for no fill.
    /// </summary>
    public static class Brush
    {
        public const int None = -1;
    }
}
