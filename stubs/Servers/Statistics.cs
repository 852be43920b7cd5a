// Stand-in for the toolkit's run-time statistics shown on the test-values form.
using System;
using System.Diagnostics;

namespace Torrimex.Toolkit.Stats
{
    public class Statistics
    {
        private readonly DateTime _Started = DateTime.UtcNow;

        private static readonly Statistics _Instance = new Statistics();
        public static Statistics Instance
        {
            get { return _Instance; }
        }

        public TimeSpan Uptime
        {
            get { return DateTime.UtcNow - _Started; }
        }

        public long WorkingSet
        {
            get { return Process.GetCurrentProcess().WorkingSet64; }
        }
    }
}
