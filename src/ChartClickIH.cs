/*
 * Handles a mouse-up on the chart. It finds the shape nearest the cursor with the vessel layer
 * excluded, classifies it as an AIS target, radar target, waypoint, route point, route or open
 * chart, updates the selection and the context-menu button texts and states, and picks a context
 * panel ID ("V1A" to "V1F"). The panel then replaces a context panel already showing or is pushed
 * over another view, and the menu mode is notified. Vessel findability and the view cursor are
 * restored in a finally block.
 */
using Torrimex.Obdatra.Applications.AbstractChart;
using Torrimex.Obdatra.Applications.Common;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.SharedLocalModules.AIS;
using Torrimex.Obdatra.SharedUI;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.VoyageControl;

namespace Torrimex.Obdatra.Applications.Chart
{
    public class ChartClickIH : InteractionHandler
    {
        public ChartClickIH() : base( false )
        {
        }

        public string TypeName
        {
            get { return "ChartClickIH"; }
        }

        /// <summary>
        /// Always returns true. The vessel layer is made unfindable so FindNearest cannot return
        /// the own-ship symbols; the finally block makes it findable again even when a step throws.
        /// </summary>
        public override bool MouseUp(object sender, System.Windows.Forms.MouseEventArgs ev)
        {
            GlobePoint ptCursor = CursorPosition();
            Layer vessel = Canvas.GetLayer("Vessel");
            vessel.Findable = false;
            try
            {
                ChartCanvas chart = Canvas as ChartCanvas;
                IShape shape = chart.FindNearest(ptCursor);
                ChartViewHandler cvh = chart.ViewHandler as ChartViewHandler;

                ChartUIMediator ui = cvh.UIMediator as ChartUIMediator;
                Torrimex.Obdatra.SharedLocalModules.SelectionHandler selector = Torrimex.Obdatra.SharedLocalModules.SharedModuleManager.SelectionHandler;
                PaneBaseControl pbc = chart.PaneBaseForm as PaneBaseControl;
                AISHandler aisHandler = SharedModuleManager.AISHandler;

                // Cleared on every click and set again only when an AIS target with info is found.
                aisHandler.SelectedAISSourceKey = string.Empty;

                SoftKeyMenu appMenu = pbc.ApplicationMenu;
                string pid = null; // panel id
                ButtonState offButtonState = ButtonState.Off;
                ButtonState onButtonState = ButtonState.On;

                Layer infoLayer = chart.GetLayer("Info");
                // Removes the object-info shape and position marker left by the previous click.
                infoLayer.Clear();

                if (shape is AISShape)
                {
                    cvh.Deselect();
                    Torrimex.Obdatra.SharedLocalModules.AIS.AISRemoteShipInfo info = aisHandler.Find(chart.GetContext(), ptCursor);
                    // When no AIS info is found at the cursor, pid stays null.
                    if (info != null)
                    {
                        aisHandler.SelectedAISSourceKey = info.ID;
                        pid = "V1E";
                    }
                }
                else if( shape is TargetSymbol )
                {
                        cvh.Deselect();
                        pid = "V1F";                    
                }
                else
                {
                    // A waypoint may sit on a route point. The waypoint layer is made unfindable
                    // while searching so FindNearest can reach the route point beneath it; the
                    // view handler's own reference to a route point for that waypoint is tried
                    // first.
                    if (shape is UserObjectShape)
                    {
                        UserObjectShape uoShape = shape as UserObjectShape;
                        bool onRoutePoint = false;

                        infoLayer = chart.GetLayer("WayPoint");
                        infoLayer.Findable = false;
                        IShape anotherShape = cvh.WaypointReference(uoShape.ID);
                        if (anotherShape == null)
                        {
                            anotherShape = chart.FindNearest(ptCursor);
                        }
                        infoLayer.Findable = true;
                        if (anotherShape is RoutePointShape)
                        {
                            Torrimex.Obdatra.Geo.GlobePoint RPpos = (anotherShape as RoutePointShape).Position;
                            // Only an exact position match counts; the route point then replaces
                            // the waypoint as the clicked shape and is handled by the route-point
                            // branch below.
                            if (RPpos.ExactlyEquals(uoShape.Position))
                            {
                                onRoutePoint = true;
                                shape = anotherShape;
                                RoutePointShape pointShape = anotherShape as RoutePointShape;
                                RouteShape routeShape = pointShape.RouteShape;
                                // Closed route: when the clicked point is the last one and lies
                                // exactly on the first, the first point is chosen. Example: in a
                                // five-point route whose point 4 equals point 0, clicking there
                                // selects point 0.
                                if (routeShape[routeShape.Count - 1] == pointShape)
                                {
                                    RoutePointShape startOfRoute = routeShape[0] as RoutePointShape;
                                    if (startOfRoute.Position.ExactlyEquals(pointShape.Position))
                                    {
                                        shape = startOfRoute;
                                    }
                                }
                            }
                        }

                        // A standalone waypoint is selected by its ID alone. Hide shows on when
                        // the waypoint is hidden, Move on when it is movable, Delete and Details
                        // off; panel V1A is chosen only when the user object exists.
                        if (!onRoutePoint)
                        {
                            cvh.Select(System.Guid.Empty, System.Guid.Empty, uoShape.ID);

                            Torrimex.Obdatra.SharedLocalModules.UserObject uo = uoShape.GetUserObject();
                            if (uo != null)
                            {
                                bool isMovable = uo.OneOf(UserObjectFlags.Movable);
                                bool wpIsHidden = uo.OneOf(UserObjectFlags.UserHidden);
                                // Names starting with "?" are handed to the controller's
                                // SpecialControl before the menu is set up.
                                if (uo.Name.StartsWith("?"))
                                {
                                    (pbc.Controller as ChartController).SpecialControl(uo.Name);
                                }
                                appMenu.GetButton("ContextMenuAPanel", "btnGoToWaypoint").Text = Torrimex.Toolkit.LanguageTranslation.LT.Get("GoTo|Waypoint");   
                                appMenu.GetButton("ContextMenuAPanel", "btnHideWaypoint").State = (wpIsHidden ? onButtonState : offButtonState);
                                appMenu.GetButton("ContextMenuAPanel", "btnDeleteWaypoint").State = offButtonState;
                                appMenu.GetButton("ContextMenuAPanel", "btnMoveWaypoint").State = (isMovable ? onButtonState : offButtonState);
                                appMenu.GetButton("ContextMenuAPanel", "btnWaypointDetails").State = offButtonState;
                                pid = "V1A";
                            }
                        }
                    }
                        
                    if (shape is RoutePointShape)
                    {
                        RoutePointShape routePointShape = shape as RoutePointShape;
                        cvh.Select(routePointShape.RouteShape.ID, routePointShape.RoutePointID, routePointShape.WaypointID);
                            
                        bool selectedRouteIsCurrent = SharedModuleManager.VoyageHandler.CurrentRouteID == routePointShape.RouteShape.ID;

                        // A one-point route cannot lose its point, so it gets the waypoint panel
                        // V1A instead of the route-point panel V1B.
                        bool nonEditable = routePointShape.RouteShape.Count == 1;
                        if (nonEditable)
                        {
                            // cannot remove waypoint from route
                                
                            bool isMovable = false;
                            Torrimex.Obdatra.SharedLocalModules.UserObject uo = null;
                            // The user object comes from the point's waypoint ID or, for a
                            // temporary route with no waypoint, from the first user object at the
                            // point's position; Move is enabled only when that object is movable.
                            if (routePointShape.WaypointID != System.Guid.Empty)
                                uo = SharedModuleManager.UserObjectHandler.UserObject(routePointShape.WaypointID);
                            else
                            {
                                if (routePointShape.RouteShape.Route().IsTemporary)
                                {
                                    uo = cvh.FirstUserObjectAt(routePointShape.Position);
                                }
                            }
                            if (uo != null)
                            {
                                if (uo.OneOf(UserObjectFlags.Movable))
                                {
                                    isMovable = true;
                                }
                            }

                            // When this route is the current route, GoTo becomes its cancel form
                            // and Hide and Delete are switched on.
                            string goToTextKey = selectedRouteIsCurrent ? "Cancel|GoTo|Waypoint" : "GoTo|Waypoint";
                            appMenu.GetButton("ContextMenuAPanel", "btnGoToWaypoint").Text = Torrimex.Toolkit.LanguageTranslation.LT.Get(goToTextKey);
                            appMenu.GetButton("ContextMenuAPanel", "btnHideWaypoint").State = selectedRouteIsCurrent ? onButtonState : offButtonState;
                            appMenu.GetButton("ContextMenuAPanel", "btnDeleteWaypoint").State = selectedRouteIsCurrent ? onButtonState : offButtonState;
                            appMenu.GetButton("ContextMenuAPanel", "btnMoveWaypoint").State = isMovable ? onButtonState : offButtonState;
                            pid = "V1A";
                        }
                        else
                        {
                            // Compares the voyage's current route point with the route point held
                            // by the selection handler after the Select call above.
                            bool selectedRoutePointIsCurrentWaypoint = SharedModuleManager.VoyageHandler.CurrentRoutePointID == selector.SelectedRoutePoint;

                            // When the selected point is the current waypoint, Follow becomes its
                            // cancel form and Remove is switched on.
                            string followTextKey = selectedRoutePointIsCurrentWaypoint ? "Cancel|Follow|Route" : "Follow|Route|From Here";
                            MultiButton mbSetCurrent = appMenu.GetButton("ContextMenuBPanel", "btnFollowRouteFromHere");
                            mbSetCurrent.Text = Torrimex.Toolkit.LanguageTranslation.LT.Get(followTextKey);
                            mbSetCurrent.State = offButtonState;
                            appMenu.GetButton("ContextMenuBPanel", "btnRemoveWaypoint").State = selectedRoutePointIsCurrentWaypoint ? onButtonState : offButtonState;
                            pid = "V1B";
                        }
                    }
                    else if (shape is RouteShape)
                    {
                        RouteShape routeShape = shape as RouteShape;
                        cvh.Select(routeShape.ID, System.Guid.Empty, System.Guid.Empty);

                        // For the current route, Follow becomes its cancel form and Hide and
                        // Delete are switched on; panel V1C.
                        bool selectedRouteIsCurrent = SharedModuleManager.VoyageHandler.CurrentRouteID == routeShape.ID;
                        string followTextKey = selectedRouteIsCurrent ? "Cancel|Follow|Route" : "Follow|Route";
                        appMenu.GetButton("ContextMenuCPanel", "btnFollowRoute").Text = Torrimex.Toolkit.LanguageTranslation.LT.Get(followTextKey);
                        
                        ButtonState filteringState = selectedRouteIsCurrent ? onButtonState : offButtonState;
                        appMenu.GetButton("ContextMenuCPanel", "btnHideRoute").State = filteringState;
                        appMenu.GetButton("ContextMenuCPanel", "btnDeleteRoute").State = filteringState;

                        pid = "V1C";
                    }
                    else if (!(shape is UserObjectShape))
                    {
                        cvh.Deselect();
                        cvh.MarkerPosition = ptCursor;

                        bool tidePresent = false;
                        string queryChartTextKey = "Query|Chart";
                        selector.SelectedTide = System.Guid.Empty;
                        // Tides are looked up only while tides and currents are shown; a tide at
                        // the cursor relabels the query button to tide details and becomes the
                        // selected tide.
                        if (chart.TidesCurrents)
                        {
                            TidePosition tp = SharedModuleManager.TidesHandler.Find(chart.GetContext(), ptCursor);
                            tidePresent = (tp != null);
                            if (tidePresent)
                            {
                                queryChartTextKey = "Tide|Details";
                                selector.SelectedTide = tp.ID;
                            }
                        }
                        appMenu.GetButton("ContextMenuDPanel", "btnQueryChart").Text = Torrimex.Toolkit.LanguageTranslation.LT.Get(queryChartTextKey);

                        MultiButton button = appMenu.GetButton("ContextMenuDPanel", "btnObjectInfo");
                        bool objectInfoOn = chart.ObjectInfo;
                        MultiButton.SetOnOff(button, objectInfoOn);
                        // Object info is shown only when no tide was found and object info is
                        // switched on; the cross marker is added in every case.
                        if (!tidePresent)
                        {
                            if (objectInfoOn)
                            {
                                ChartObjectInfo info = chart.QuickInfo(ptCursor, true);
                                infoLayer.Add(new ObjectInfoShape(chart, ptCursor, info, 21, 23));
                            }
                        }
                        infoLayer.Add(new PositionMarker(PositionMarker.Symbol.Cross, Pen.Gray, Font.GeneralPane,  ptCursor));

                        pid = "V1D";
                    }
                }

                // Substring test on the current view name: if a context panel such as "V1C" is
                // showing, the new panel replaces it so context panels do not stack; from "V101"
                // the panel is pushed.
                if ("V1A V1B V1C V1D V1E V1F".IndexOf(chart.ViewHandler.CurrentView.Name) != -1)
                    ui.Replace(pbc, pid, false);
                else
                    ui.Push(pbc, pid);

                SharedModuleManager.UIModeHandler.SetMenuModeAndNotify();
            }
            finally
            {
                Canvas.SetCursor(CursorManager.Instance.ViewCursor);
                vessel.Findable = true;
            }

            return true;
        }

    }
}
