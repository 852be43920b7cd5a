using System;

namespace Torrimex.Toolkit.Stats
{
    public class Statistics
    {
        public static Statistics Instance { get; }
    }
}
