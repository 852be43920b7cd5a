/*
 * Drags either the selected waypoint or the selected route point across the chart canvas. On mouse
 * down, FindShape resolves the shape from the current selection and opens an edit, on the waypoint
 * itself or on the route that owns the point. Mouse down and mouse move then place the shape under
 * the cursor. On mouse up the final position goes to the shared handlers, the selection is cleared
 * and the cursor is reset. _Shape is cached across these calls and is cleared only at the end of
 * MouseUp, so each drag resolves its target once.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.SharedUI;
using Torrimex.Obdatra.AppViewComponents;
using Torrimex.Obdatra.UI.Docks;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.CMapChartWrapper;
using Torrimex.Obdatra.RouteUI;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.Theme;
using Torrimex.Obdatra.Applications.AbstractChart;
using Torrimex.Obdatra.Common;

namespace Torrimex.Obdatra.Applications.Chart
{
    /// <summary>
    /// InteractionHandler for moving a Waypoint
    /// </summary>
    public class MoveWaypointIH : InteractionHandler
    {

        /// <summary>
        /// Route that owns the dragged route point. It is set only in the route point branch of
        /// FindShape and is used to open and close that route's edit.
        /// </summary>
        private RouteShape _RouteShape;

        private IShape _Shape;
        private UserObjectShape _WaypointUnderRoutePoint; // this variable will point to waypoint under moving route point. To be moved as well.

        /// <summary>
        /// True when _Shape is a UserObjectShape. It picks the cast and the commit path in
        /// MouseDown and MouseUp.
        /// </summary>
        private bool _IsUserObject;

        public MoveWaypointIH()
        {
        }

        public string TypeName
        {
            get { return "MoveWaypointIH"; }
        }

        /// <summary>
        /// Does nothing while _Shape is still set from the current drag. A selected waypoint takes
        /// precedence over a route point. If no shape is found, _Shape stays null and the other
        /// handlers only set the cursor or return early.
        /// </summary>
        private void FindShape()
        {
            if (_Shape == null)
            {
                _IsUserObject = false;
                _WaypointUnderRoutePoint = null;
                Guid waypointID = SharedModuleManager.SelectionHandler.SelectedWaypoint;
                Layer layer;

                if (waypointID != Guid.Empty)
                {
                    _Shape = (UserObjectShape)Canvas.FindFirst(new SearchByUserObjectID(waypointID), out layer);
                    _IsUserObject= true;

                }
                else
                {

                    Guid routePointID = SharedModuleManager.SelectionHandler.SelectedRoutePoint;

                    // The cast of a null search result gives null, which the next check handles.
                    RoutePointShape rps = (RoutePointShape)Canvas.FindFirst(new SearchByRoutePointID(routePointID), out layer);

                    if (rps != null)
                    {

                        _Shape = rps;
                        _RouteShape = rps.RouteShape;

                        // The waypoint lookup runs only for temporary routes. The waypoint is kept
                        // only when vh reports it as not referenced.
                        if (_RouteShape.Route().IsTemporary)
                        {
                            // we also detect associated waypoint at this location
                            ChartViewHandler vh = (ChartViewHandler)Canvas.ViewHandler;
                            UserObjectShape uos = vh.FirstUserObjectShapeAt(rps.Position);

                            if (uos != null && !vh.IsWaypointReferenced(uos.ID))
                            {
                                _WaypointUnderRoutePoint = uos;
                            }


                        }
                    }
                }

            }
        }

        public override bool MouseDown(object sender, MouseEventArgs ev, ref bool sticky)
        {

            FindShape();


            if (_Shape != null)
            {
                if (_IsUserObject)
                {
                    ((UserObjectShape)_Shape).BeginEdit();
                }
                else
                {
                    _RouteShape.BeginEdit();
                }
            }

            // Clearing sticky here on every mouse down, before moving the shape.
            sticky = false;
            // Moving at once makes the shape jump to the press point before any mouse move
            // arrives.
            Move(ev);
            return true;
        }

        public override bool MouseMove(object sender, MouseEventArgs ev)
        {
            // Unlike MouseDown, this returns false.
            Move(ev);
            return false;

        }

        private void Move(MouseEventArgs ev)
        {

            // The move cursor is set even when no shape was found.
            Canvas.SetCursor(CursorManager.Instance.MoveCursor);

            if (_Shape != null)
            {
                // Converts the mouse pixel position to globe coordinates through the canvas
                // context, then moves the shape there.
                _Shape.Move(Canvas.GetContext().ToGlobe(new Point(ev.X, ev.Y)));
                Canvas.Cursor = CursorManager.Instance.MoveCursor;
                Canvas.Redraw();

            }
        }

        public override bool MouseUp(object sender, MouseEventArgs ev)
        {

            // A press that found no shape has nothing to commit.
            if (_Shape == null)
            {
                return true;
            }

            ChartCanvas canvas = (ChartCanvas)Canvas;

            ChartViewHandler vh = canvas.ChartViewHandler;

            Guid id = _IsUserObject? ((UserObjectShape)_Shape).ID : ((RoutePointShape)_Shape).RoutePointID;

            // Both shape types are read through IPosition to get the dragged position.
            GlobePoint position = ((IPosition)_Shape).Position;

            if (_IsUserObject)
            {
                UserObjectShape shape = (UserObjectShape)_Shape;

                // Route points are linked to the dragged position before the edit is closed and
                // the move is sent to the user object handler.
                vh.LinkVisibleRoutePoints(id, position);

                shape.EndEdit();

                SharedModuleManager.UserObjectHandler.Move(id, shape.Position);

                //correct the visibility of all routes after moving the position of the user object,
                //to avoid the duplication of waypoint
                SharedModuleManager.RouteHandler.NormalizeRouteLib();
            }
            else
            {
                _RouteShape.EndEdit();

                // Snapping: if the nearest shape has a position, that position replaces the
                // dragged one for the waypoint and active voyage updates below.
                IShape shape = Canvas.FindNearest(position);

                if (shape is IPosition)
                {
                    position = ((IPosition)shape).Position;
                }

                // moving route point (if this is temporary route) that is on top of a waypoint needs to
                // move waypoint. Normally user move only the route point not the shared waypoint.
                if (_WaypointUnderRoutePoint != null)
                {
                    SharedModuleManager.UserObjectHandler.Move(_WaypointUnderRoutePoint.ID, position);
                    //correct the visibility of all routes after moving the position of the user object,
                    //to avoid the duplication of waypoint
                    SharedModuleManager.RouteHandler.NormalizeRouteLib();
                }

                // move Active if it applies
                SharedModuleManager.VoyageHandler.MoveActive(position, AppSettingsHelper.NewOriginWhenMovingActiveWaypoint);

            }

            ChartPaneForm form = (ChartPaneForm)canvas.PaneBaseForm;
            ChartController controller = (ChartController)form.Controller;
            
            // Selection is cleared before control goes back to the controller.
            SharedModuleManager.SelectionHandler.Deselect();
            controller.Return(2);

            canvas.SetCursor(CursorManager.Instance.ViewCursor);
            canvas.Redraw();

            // Clearing the cache makes the next mouse down resolve the selection again.
            _Shape = null;

            return true;
        }
    }
}
