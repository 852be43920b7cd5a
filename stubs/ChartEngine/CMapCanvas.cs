using System;
using Torrimex.Obdatra.Applications.AbstractChart;

namespace Torrimex.Obdatra.Applications.Chart.CMap
{
    public class CMapCanvas : global::Torrimex.Obdatra.Applications.AbstractChart.ChartCanvas
    {
        public CMapCanvas(string viewName, object implementation) : base(viewName) { }
    }
}
