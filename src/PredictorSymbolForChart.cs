/*
 * Chart predictor symbol that draws the base symbol only while the canvas's PredictorLine setting
 * is on, checked on every draw call.
 */
using Torrimex.Obdatra.Applications.AbstractChart;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedUI;

namespace Torrimex.Obdatra.Applications.Chart
{
  public class PredictorSymbolForChart : PredictorSymbol
  {
    private ChartCanvas _Canvas;
    public PredictorSymbolForChart(ChartCanvas canvas)
      : base(canvas, 12,13)
    {
      _Canvas = canvas;
    }
      public override void DrawSymbol(IGlobeContext g, GlobePoint pos, Vector ground)
      {
          if (_Canvas.Settings.PredictorLine)
              base.DrawSymbol(g, pos, ground);
      }
   
  }
}
