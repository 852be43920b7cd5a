/*
 * Zoom interaction for the chart, built on ZoomIH. It draws a horizontal zoom frame with the
 * selected pen, no brush and a minimum size from the app settings. The viewport is marked as
 * browsing on mouse down and cleared on Reset. On releasing a valid zoom-in frame, it notifies
 * browsing if the own position lies inside the frame and otherwise sets ShowBoat false, before the
 * base class finishes the zoom.
 */
using System;
using System.Windows.Forms;

using Torrimex.Obdatra;
using Torrimex.Obdatra.Applications.AbstractChart;
using Torrimex.Obdatra.Common;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.SharedUI;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.Applications.Chart
{
    public class ChartZoomIH : ZoomIH
    {
        public ChartZoomIH() : base()
        {
        }

        public string TypeName
        {
            get { return "ChartZoomIH"; }
        }

        protected override void Initialize()
        {
            Palette.GetColor(Pen.SelectedPen);
            _Frame = new ZoomFrame(Canvas,
                                    FrameMode.Horizontal,
                                    true);
            _Frame.SetPalette(Canvas.PenSet,    Pen.SelectedPen,
                              Canvas.BrushSet,  Brush.None);
            _Frame.Minimum = AppSettingsHelper.MinZoomFrame;
        }

        public override bool MouseDown(object sender,  System.Windows.Forms.MouseEventArgs ev, ref bool sticky)
        {
            (Canvas as ChartCanvas).Viewport.Browsing = true;
            // Browsing is set before the base class starts the frame.
            return base.MouseDown(sender, ev, ref sticky);
        }

        public override bool MouseUp(object sender, System.Windows.Forms.MouseEventArgs ev)
        {
            ChartCanvas chart = Canvas as ChartCanvas;
            // Only a valid zoom-in is checked; a zoom-out or invalid frame goes straight to the
            // base class.
            if (_Frame.Valid() && _Frame.ZoomingIn())
            {
                // The voyage position is converted to device coordinates with the canvas context
                // so it can be tested against the frame.
                if(_Frame.Contains( Canvas.GetContext().ToDev(SharedModuleManager.VoyageHandler.Position)))
                {
                    chart.Viewport.NotifyBrowsing();
                }
                else
                {
                    chart.ShowBoat = false;
                }
            }
            return base.MouseUp(sender, ev);
        }

        public override void Reset()
        {
            (Canvas as ChartCanvas).Viewport.Browsing = false;
            base.Reset();
        }
    }

}
