/*
 * Draws the chart canvas's depth unit label near the bottom-left as a filled background with the
 * text on it, and draws nothing when the label is empty. As a shape it is never hit, ignores moves
 * and removal, and discards values given to Label, so the text always comes from the ChartCanvas.
 */
using Torrimex.Obdatra.Applications.AbstractChart;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.UICanvas;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Torrimex.Obdatra.Applications.Chart
{
  /// <summary>
  /// Displays the selected chart depth units on the chart
  /// </summary>
  public class DepthUnitIndicator : IShape
  {
    private Canvas _Canvas;

    public DepthUnitIndicator(Canvas canvas)
    {
      _Canvas = canvas;
    }

    #region IShape Members

    public void Draw(IGlobeContext g)
    {
      string label = Label;
      if (string.IsNullOrEmpty(label))
        return;
      Graphics gr = g.Graphics;
      SizeF labelSize = gr.MeasureString(label, g.Font);
      // Label top is the text height plus 5 above the canvas bottom: height 600 and text height 15
      // give 580, and both fill and text start 30 from the left.
      float labelTop = _Canvas.Height - (labelSize.Height + 5);
      gr.FillRectangle(g.GetSharedBrush(SharedUI.Pen.InfoBackground), 30f, labelTop, labelSize.Width, _Canvas.Height);
      gr.DrawString(label, g.Font, g.GetSharedBrush(21), 30f, labelTop);
    }

    public bool Contains(IGlobeContext g, GlobePoint pos)
    {
      return false;
    }

    #endregion

    #region IShape Members

    public string Label
    {
      get
      {
        // The canvas is cast to ChartCanvas, so any other canvas type throws InvalidCastException
        // here.
        return ((ChartCanvas)_Canvas).DepthUnitLabel;
      }
      set
      {
     
      }
    }

    #endregion

    #region IShape Members

    public void Move(GlobePoint pos)
    {
    }

    #endregion

    #region IShape Members

    public void OnRemove()
    {
    }

    #endregion
  }
  
}
