using System;

namespace Torrimex.Obdatra.Applications.AbstractChart
{
    public interface IChartController
    {
    }
}
