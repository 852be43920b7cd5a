/*
 * Flags of the chart's scale condition; each value is its own bit, so several can be combined.
 */
using System;

namespace Torrimex.Obdatra.Applications.AbstractChart.Info
{
    [Flags]
    public enum ScaleState
    {
        Normal = 1,
        Underscale = 2,
        Overscale = 4,
        Unknown = 8,
        Min = 16,
        Max = 32,
        Approximate = 64
    }
}
