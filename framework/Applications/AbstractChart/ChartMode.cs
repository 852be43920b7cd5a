using System;

namespace Torrimex.Obdatra.Applications.AbstractChart
{
    public enum ChartMode
    {
        ChartMode_Normal = 0
    }
}
