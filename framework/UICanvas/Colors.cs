using Torrimex.Obdatra.SharedUI;

namespace Torrimex.Obdatra.UICanvas
{
    /// <summary>
    /// Palette ids (SharedUI.Palette) of the canvas widgets.
    /// </summary>
    public static class Colors
    {
        public const int MasterServerIndicator = Pen.MasterServerIndicator;
        public const int ChartWidget = Pen.ChartWidget;
        public const int ChartWidgetClear = Pen.ChartWidgetClear;
    }
}
