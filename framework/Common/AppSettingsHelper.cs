using System;

namespace Torrimex.Obdatra.Common
{
    public static class AppSettingsHelper
    {
        public static int MinZoomFrame { get; }
        public static bool Feature(string feature) { throw new NotImplementedException(); }
        public static bool ChartExtraInfo(string item) { throw new NotImplementedException(); }
        public static double ChartQueryArea { get; }
        public static bool RouteEditRubberband { get; }
        public static bool NewOriginWhenMovingActiveWaypoint { get; }
    }
}
