using System;

namespace Torrimex.Obdatra.Common.DateTimeProvider
{
    public class NSDateTime
    {
        public static NSDateTime Instance { get; }
        public DateTime UtcNow { get; }
    }
}
