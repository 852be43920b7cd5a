using System.Configuration;
using System.Globalization;

namespace Torrimex.Obdatra.Common
{
    /// <summary>
    /// The program's settings from App.config; a missing key gives the value App.config ships with.
    /// </summary>
    public static class AppSettingsHelper
    {
        /// <summary>Smallest zoom frame, in pixels, that zooms in.</summary>
        public static int MinZoomFrame
        {
            get { return int.Parse(Setting("MinZoomFrame", "20"), CultureInfo.InvariantCulture); }
        }

        /// <summary>True when the comma-separated "Features" list holds the feature (e.g. "+MI").</summary>
        public static bool Feature(string feature)
        {
            return InList("Features", "", feature);
        }

        /// <summary>True when the info bar shows the item (ROUTE, UND, COG, SOG, HDG, SEL, VIEW, RB, HS).</summary>
        public static bool ChartExtraInfo(string item)
        {
            return InList("ChartExtraInfo", "ROUTE,SOG,COG,HDG", item);
        }

        /// <summary>Half size, in pixels, of the area around the marker that chart queries look in.</summary>
        public static double ChartQueryArea
        {
            get { return double.Parse(Setting("ChartQueryArea", "20"), CultureInfo.InvariantCulture); }
        }

        public static bool RouteEditRubberband
        {
            get { return bool.Parse(Setting("RouteEditRubberband", "true")); }
        }

        public static bool NewOriginWhenMovingActiveWaypoint
        {
            get { return bool.Parse(Setting("NewOriginWhenMovingActiveWaypoint", "true")); }
        }

        public static string Setting(string key, string defaultValue)
        {
            string value = ConfigurationManager.AppSettings[key];
            return value != null ? value : defaultValue;
        }

        private static bool InList(string key, string defaultValue, string item)
        {
            foreach (string s in Setting(key, defaultValue).Split(','))
            {
                if (s.Trim() == item)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
