/*
 * Named indexes into Palette's colour table. Palette.GetColor reads the entry at the id, so every
 * id must stay below Palette.Count, which is 27. The skipped numbers 12 to 14, 21 and 23 still
 * have entries there.
 */
namespace Torrimex.Obdatra.SharedUI
{
    /// <summary>
    /// Ids of the colours of the theme's palette (Palette.GetColor); pens and brushes share them
    /// (IGlobeContext.GetSharedPen / GetSharedBrush).
    /// </summary>
    public static class Pen
    {
        public const int Gray = 0;
        public const int SelectedPen = 1;
        public const int Route = 2;
        public const int ActiveRoute = 3;
        public const int EditRoute = 4;
        public const int Waypoint = 5;
        public const int Track = 6;
        public const int Vessel = 7;
        public const int AIS = 8;
        public const int RangeBearing = 9;
        public const int Navigation = 10;
        public const int PanZone = 11;
        public const int Black = 15;
        public const int ChartWidget = 16;
        public const int ChartWidgetClear = 17;
        public const int MasterServerIndicator = 18;
        public const int GuardZone = 19;
        public const int Selected = 20;
        public const int InfoBackground = 22;
        public const int StartHandle = 24;
        public const int EndHandle = 25;
        /// <summary>
        /// Last entry of the 27-colour table; a new id also needs a new colour in Palette.
        /// </summary>
        public const int WarningZone = 26;
    }
}
