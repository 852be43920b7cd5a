using System;

namespace Torrimex.Obdatra.UICanvas
{
    public static class Colors
    {
        public const int MasterServerIndicator = 0;
        public const int ChartWidget = 0;
        public const int ChartWidgetClear = 0;
    }
}
