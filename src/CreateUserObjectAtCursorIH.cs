/*
 * A canvas mouse handler that turns a click into a waypoint. On press it converts the pixel under
 * the mouse to a globe position and has the chart controller create a waypoint there. On release
 * it asks the controller to show details of the selected user object.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Obdatra.Applications.AbstractChart;
using Torrimex.Obdatra.Applications.Common;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.SharedLocalModules;

namespace Torrimex.Obdatra.Applications.Chart
{
    public class CreateUserObjectAtCursorIH : InteractionHandler
    {
        public CreateUserObjectAtCursorIH()
            : base(false)
        {
        }

        #region Properties

        public string TypeName
        {
            get { return "CreateUserObjectAtCursorIH"; }
        }

        #endregion

        #region Overrides

        public override bool MouseMove(Object sender, MouseEventArgs ev)
        {
            this.Canvas.SetCursor(CursorManager.Instance.EditCursor);
            return false;
        }

        public override bool MouseDown(object sender, MouseEventArgs ev, ref bool sticky)
        {
            Point p = new Point(ev.X, ev.Y);
            GlobePoint pos = this.Canvas.GetContext().ToGlobe(p);

            GetController().CreateWaypointAtCursor(pos);

			sticky = false;

			return true;
        }

        public override bool MouseUp(object sender, MouseEventArgs ev)
        {
            // Reads the selection again at release time, so the details shown are those of
            // whatever user object is selected after the press.
            GetController().ShowWaypointDetails(SharedModuleManager.SelectionHandler.GetSelectedUserObject(false));

			return true;
        }
        #endregion

        /// <summary>
        /// Both casts throw InvalidCastException unless the canvas sits in a PaneBaseControl whose
        /// controller is a ChartController.
        /// </summary>
        private ChartController GetController()
        {
            PaneBaseControl pbc = (PaneBaseControl)this.Canvas.PaneBaseForm;
            return (ChartController)pbc.Controller;
        }
    }
}
