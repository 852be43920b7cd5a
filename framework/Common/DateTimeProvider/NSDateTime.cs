/*
 * Keeps one shared instance whose UtcNow reads the system clock's current UTC time each time it is
 * read.
 */
using System;

namespace Torrimex.Obdatra.Common.DateTimeProvider
{
    public class NSDateTime
    {
        private static readonly NSDateTime _Instance = new NSDateTime();
        public static NSDateTime Instance
        {
            get { return _Instance; }
        }

        public DateTime UtcNow { get { return DateTime.UtcNow; } }
    }
}
