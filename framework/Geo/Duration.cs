/*
 * A length of time in seconds, shown as hours and minutes, and multiplied by a speed to give a
 * distance.
 */
using System;

namespace Torrimex.Obdatra.Geo
{
    public struct Duration
    {
        private readonly double _Seconds;

        private Duration(double seconds)
        {
            _Seconds = seconds;
        }

        public static Duration Seconds(double seconds) { return new Duration(seconds); }

        /// <summary>"12m" under an hour, else "1h 05m"; "--" when it never ends (zero speed).</summary>
        public string ToShortString()
        {
            if (double.IsNaN(_Seconds) || double.IsInfinity(_Seconds))
            {
                return "--";
            }
            // Rounded to whole minutes: 3900 s gives 65, shown as "1h 05m"; 719 s gives 12, shown
            // as "12m".
            long minutes = (long)Math.Round(_Seconds / 60.0);
            return minutes < 60 ? minutes + "m" : string.Format("{0}h {1:00}m", minutes / 60, minutes % 60);
        }

        public static Distance operator *(Duration t, Speed s) { return Distance.Meters(t._Seconds * s.InMetersPerSecond); }
    }
}
