using System;

namespace Torrimex.Obdatra.Common.DateTimeProvider
{
    public class NSDateTime
    {
        public static NSDateTime Instance { get; } = new NSDateTime();

        public DateTime UtcNow { get { return DateTime.UtcNow; } }
    }
}
