/*
 * Acts as a one-shot chart interaction that sends the vessel to a clicked spot. While the mouse
 * moves, the edit cursor is shown. On mouse down, the click's pixel position is converted to a
 * globe position and passed to the voyage handler's GoToPosition. On mouse up, the chart UI
 * mediator pops this pane back to normal chart mode, which ends the interaction.
 */
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.Common;
using Torrimex.Obdatra.Applications;
using Torrimex.Obdatra.Applications.Common;
using Torrimex.Obdatra.Applications.AbstractChart;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.Logging;


namespace Torrimex.Obdatra.Applications.Chart
{
	/// <summary>
	/// Interaction handler that goes to the clicked position.
	/// </summary>
	public class GoToCursorIH : InteractionHandler
	{
        /// <summary>
        /// ctor for a goto handler,
        /// </summary>
        public GoToCursorIH() : base( false )
        {
        }

        public string TypeName
        {
            get
            {
                return "GoToCursorIH";
            }
        }

        public override bool MouseMove( object sender, MouseEventArgs ev )
        {
            base.Canvas.SetCursor( CursorManager.Instance.EditCursor );

            return false;
        }

        public override bool MouseDown(object sender, MouseEventArgs ev, ref bool sticky)
        {
            // The handler is never left sticky, since the action completes on this single click.
            sticky = false;

            Point pt = new Point(ev.X, ev.Y);
            // The canvas context maps device pixels to globe coordinates, so the target reflects
            // the current pan and zoom.
            GlobePoint wgs84 = base.Canvas.GetContext().ToGlobe( pt );

            // Publish
            SharedModuleManager.VoyageHandler.GoToPosition( wgs84 );

            return true;
        }

        public override bool MouseUp(object sender, MouseEventArgs ev)
        {
            ChartUIMediator mediator = (ChartUIMediator)((ChartViewHandler)Canvas.ViewHandler).UIMediator;

            PaneBaseControl paneBase = (PaneBaseControl)Canvas.PaneBaseForm;
            // This assumes the canvas view handler is a ChartViewHandler whose mediator is a
            // ChartUIMediator; any other type makes the casts throw.
            mediator.Pop( paneBase, (int)ChartMode.ChartMode_Normal );

            return true;
        }
	}
}
