/*
 * Handles the events raised by the chart application's dialogs and context panels. These cover
 * finding or going to a typed position, adjusting a user object's warning-zone radius on the
 * chart, and managing routes and waypoints from the route-details, waypoint-selection,
 * route-selection, route-library and chart-overlay dialogs. Most handlers read the current
 * selection from the shared selection handler and act through the shared route, user-object,
 * voyage, lease and chart handlers. They then step pane navigation with ReturnDialog,
 * ReturnAllDialogs, Return or GoSub. Grid row-selection handlers copy the chosen row code into the
 * selection state and enable or disable buttons, so the button handlers rely on that state being
 * set first.
 */
using System;
using System.Collections.Generic;
using Torrimex.Obdatra.Common;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Toolkit.LanguageTranslation;
using Torrimex.Obdatra.PhantomLoranCalc;
using System.Windows.Forms;
using Torrimex.Obdatra.Common.UnitConversion;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.EventMediation;
using Torrimex.Toolkit.Logging;
using Torrimex.Obdatra.VoyageControl;
using Torrimex.Toolkit.Exceptions;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.Common.MotionProcess;
using Torrimex.Obdatra.Common.Settings;
using Torrimex.Obdatra.SharedUI;
using Torrimex.Obdatra.Applications.AbstractChart;
using Torrimex.Obdatra.Common.MotionProcess.Filter;
using Torrimex.Obdatra.Applications.Common;
using Torrimex.Obdatra.Common.UnitConversion.Providers;

namespace Torrimex.Obdatra.Applications.Chart
{
    /// <summary>
    /// Chart application controller.
    /// </summary>
    public sealed partial class ChartController : ControllerBase, IChartController 
    {
        #region Dialog event handlers

        #region Find lat/lon

        /// <summary>
        /// Centers the chart on the position typed into the position-input dialog and closes every
        /// open dialog. The marker is set only after Return(-1), so the GoSub inside SetMarker
        /// starts from the resulting navigation state. Boat display is switched off before the
        /// center is changed.
        /// </summary>
        private void FindLatLonOnChart(object sender, MultiChangedEventArgs e)
        {
            Canvas.ShowBoat = false;
            var pos = _dialogPositionInput.Position;
            Canvas.Center = pos;
            ReturnAllDialogs();
            Return(-1);
            SetMarker(pos);                       
        }

        /// <summary>
        /// Unlike FindLatLonOnChart, this hands the typed position to the voyage handler as a go-to
        /// target, centers the chart on it, and closes only the topmost dialog.
        /// </summary>
        private void GotoLatLon(object sender, MultiChangedEventArgs e)
        {
            var pos = _dialogPositionInput.Position;
            SharedModuleManager.VoyageHandler.GoToPosition(pos);
            Canvas.Center = pos;
            ReturnDialog();
            Return(-1);
        }

        /// <summary>
        /// Closes only the topmost dialog, steps back with Return(-1), and then clears the
        /// selection.
        /// </summary>
        private void CancelGotoLatLon(object sender, MultiChangedEventArgs e)
        {
            ReturnDialog();
            Return(-1);
            Deselect();
        }

        /// <summary>
        /// Clears the view selection, records pos as the marker, and looks for a tide station at
        /// pos in the canvas context. A found station's ID becomes the selected tide; otherwise the
        /// selected tide is reset to Guid.Empty. The context panel's query button is relabelled to
        /// match, as tide details or chart query.
        /// </summary>
        private void SetMarker(GlobePoint pos)
        {
            var vh = ViewHandler;
            vh.Deselect();
            vh.MarkerPosition = pos;
            TidePosition tidePosition = SharedModuleManager.TidesHandler.Find(Canvas.GetContext(), pos);
            bool hasTide = tidePosition != null;
            SharedModuleManager.SelectionHandler.SelectedTide = hasTide ? tidePosition.ID : Guid.Empty;
            string text = hasTide ? "Tide|Details" : "Query|Chart";
            _ChartPane.ApplicationMenu.GetButton("ContextMenuDPanel", "btnQueryChart").Text = LT.Get(text);

            // The object-info toggle mirrors Canvas.ObjectInfo. A quick-info shape for pos is
            // added to the Info layer only when that toggle is on and no tide station was found.
            MultiButton b = _ChartPane.ApplicationMenu.GetButton("ContextMenuDPanel", "btnObjectInfo");
            bool objectInfo = Canvas.ObjectInfo;
            MultiButton.SetOnOff(b, objectInfo);
            Layer infoLayer = Canvas.GetLayer("Info");
            if (!hasTide) {
                if (objectInfo) {
                    ChartObjectInfo coi = Canvas.QuickInfo(pos, true);
                    infoLayer.Add(new ObjectInfoShape(Canvas, pos, coi, 21, 23));
                }
            }
            // The gray cross marker is added whether or not a tide was found, and only then is the
            // context panel entered.
            infoLayer.Add(new PositionMarker(PositionMarker.Symbol.Cross, Pen.Gray, Font.GeneralPane, pos));
            GoSub("V1D");
        }
        #endregion Find lat/lon

        #region Warning zone
        /// <summary>
        /// Chooses the user object whose zone will be edited. If a route point is selected and
        /// another station holds the edit lease while the selected route is the edited one, V126 is
        /// shown and nothing changes. A point on a temporary route resolves to the first user
        /// object at its position. With no match, the selected user object is used and is created
        /// if needed.
        /// </summary>
        public void GoToAdjustWarningZone(object sender, MultiChangedEventArgs e)
        {   
            var sh = SharedModuleManager.SelectionHandler;
            var rh = SharedModuleManager.RouteHandler;          
            UserObject userObject = null;
            if (sh.SelectedRoutePoint != Guid.Empty) {
                var r = rh.Route(sh.SelectedRoute);
                // Don't show if the selected route is a remote edited one
                if (SharedModuleManager.LeaseHandler.IsOtherEditingSelectedRoute() && sh.Edited == r.ID)
                {
                    GoSub("V126");
                    return;
                }
                var rp = r.Point(sh.SelectedRoutePoint);
                if (rp.Route.IsTemporary) {
                    userObject = ViewHandler.FirstUserObjectAt(rp.Position);
                }
            }

            if (userObject == null) {
                userObject = GetSelectedUserObject(true);            
            }
            // The current interaction handler is read after GoSub("V112") and cast to
            // WarningZoneIH. That cast throws InvalidCastException if the current handler is of
            // any other type.
            GoSub("V112");
            Canvas.SetCursor(CursorManager.Instance.RadiusCursor);
            var ih = (WarningZoneIH) Canvas.ViewHandler.CurrentInteractionHandler;
            ih.UserObject = userObject;
            // UpdateRadiusLabel is handed to the interaction handler as its radius callback so the
            // label can follow radius changes. It is also called once here to show the object's
            // stored radius.
            ih.RadiusDisplay = UpdateRadiusLabel;
            UpdateRadiusLabel(ih.UserObject.WarningZonesRadius);
            // Adding the handler to the Interaction layer puts it on the chart; ReturnWarningZone
            // removes it from this same layer.
            Canvas.GetLayer("Interaction").Add(ih);
            SharedModuleManager.UIModeHandler.SetPaneModeAndNotify();
        }

        /// <summary>
        /// Takes the distance in meters, formats it with the nautical provider's distance format
        /// for that value, and appends it to the translated "Radius:" text. Any '|' in that text
        /// becomes a line break, so the label can span two lines.
        /// </summary>
        private void UpdateRadiusLabel(Torrimex.Obdatra.Geo.Distance dist)
        {            
            var val = dist.InMeters;
            var txt = string.Format(NauticalFormatProvider.Instance, NauticalFormatProvider.DistFmt(val), val);
            _ChartPane.ApplicationMenu.GetControl("WarningZonePanel", "lblRadius").Text =
                LT.Get("Radius:").Replace('|', '\n') + txt;
        }

        /// <summary>
        /// Cancelling stores nothing; it only tears down the interaction started by
        /// GoToAdjustWarningZone.
        /// </summary>
        public void DoCancelWarningZone(object sender, MultiChangedEventArgs e)
        {           
            var ih = (WarningZoneIH) Canvas.ViewHandler.CurrentInteractionHandler;
            ReturnWarningZone(ih);
        }
        /// <summary>
        /// Passes adjust=false, so FinishWarningZone stores a null area for the object.
        /// </summary>
        public void DoRemoveWarningZone(object sender, MultiChangedEventArgs e)
        {
            FinishWarningZone(false);            
        }

        /// <summary>
        /// Passes adjust=true, so the circle drawn by the interaction handler is stored unless it
        /// is smaller than the empty threshold.
        /// </summary>
        public void DoSetWarningZone(object sender, MultiChangedEventArgs e)
        {            
            FinishWarningZone(true);            
        }
        
        /// <summary>
        /// Stores the zone and then tears down the interaction. With adjust true, a circle of
        /// radius 1 m or less is stored as null, the same as removal: 0.6 m gives null, while 250 m
        /// stores the circle. Objects with the AllowCache flag get both entry and collision zone
        /// flags; all others get the entry flag only.
        /// </summary>
        private void FinishWarningZone(bool adjust)
        {
            var ih = (WarningZoneIH)Canvas.ViewHandler.CurrentInteractionHandler;
            const double EMPTY_ZONE_METERS = 1.0;  // areas smaller than this are considered empty
            GlobeArea zoneArea = adjust && ih.Circle.Radius.InMeters > EMPTY_ZONE_METERS ? ih.Circle : null;

            ZoneFlags zoneflags = ((ih.UserObject.Flags & ObjectFlags.AllowCache) != 0) ? ZoneFlags.EntryZone | ZoneFlags.CollisionZone : ZoneFlags.EntryZone;
            SharedModuleManager.UserObjectHandler.SetWarningZone(ih.UserObject.ID, zoneArea, zoneflags);
            ReturnWarningZone(ih);
        }

        /// <summary>
        /// Reverses the setup of GoToAdjustWarningZone: it removes the handler from the Interaction
        /// layer, restores the normal view cursor, and returns from the sub-mode.
        /// </summary>
        private void ReturnWarningZone(WarningZoneIH ih)
        {
            Canvas.GetLayer("Interaction").Remove(ih);
            Canvas.SetCursor(CursorManager.Instance.ViewCursor);
            Return();
        }
        #endregion Warning zone

        #region General route events
        /// <summary>
        /// Returns the selected route
        /// </summary>
        private Route GetSelectedRoute()
        {
            // Resolves the ID held in SelectedRoute through the route handler; several handlers
            // below use the result directly as the route to act on.
            return SharedModuleManager.RouteHandler.Route(SharedModuleManager.SelectionHandler.SelectedRoute);
        }

        /// <summary>
        /// Returns the selected user object.
        /// </summary>
        private UserObject GetSelectedUserObject(bool create) 
        {
            // The create flag is forwarded unchanged; GoToAdjustWarningZone passes true so that an
            // object is available for zone editing.
            return SharedModuleManager.SelectionHandler.GetSelectedUserObject(create);
        }

        /// <summary>
        /// Sets a multi-value dialog button to the entry identified by key; PopulateChartOverlays
        /// passes String.Empty here.
        /// </summary>
        private void SetDialogButtonValue(NavDialog dialog, string panel, string button, string key)
        {
            var mb = dialog.DialogMenu.GetButton(panel, button);
            MultiButton.SetValue(mb, key);
        }

        /// <summary>
        /// On/off overload, used for toggle buttons such as the overlay-enabled button.
        /// </summary>
        private void SetDialogButtonValue(NavDialog dialog, string panel, string button, bool on) 
        {
            var mb = dialog.DialogMenu.GetButton(panel, button);
            MultiButton.SetOnOff(mb, on);
        }

        /// <summary>
        /// The button is looked up on the dialog's menu by its button name alone.
        /// </summary>
        private void SetDialogButtonState(NavDialog dialog, string panel, string button, bool enable)
        {
            SetButtonState(dialog.DialogMenu.GetButton(button), enable);
        }

        /// <summary>
        /// Maps enable to ButtonState.Normal and any other value to ButtonState.Disabled.
        /// </summary>
        private void SetButtonState(MultiButton theButton, bool enable)
        {
            if (enable)
            {
                theButton.State = ButtonState.Normal;
            }
            else
            {
                theButton.State = ButtonState.Disabled;
            }
        }
        #endregion General route events

        #region Route Details

        /// <summary>
        /// Refreshes the dialog buttons first, then copies the first selected row code into
        /// SelectedRoutePoint as a Guid. The waypoint selection is cleared in both branches, so
        /// selecting in this grid never leaves a waypoint selected. new Guid throws FormatException
        /// if the row code is not a Guid.
        /// </summary>
        void _dialogRouteDetails_GridRowSelected(object sender, GridRowSelectedEventArgs e)
        {
            UpdateRouteDetailsButtons();

            string[] rowCodes = _dialogRouteDetails.GridSelectedRowCodes();

            SelectionHandler sh = SharedModuleManager.SelectionHandler;
            if (rowCodes != null && rowCodes.Length > 0)
            {
                sh.SelectedRoutePoint = new System.Guid(rowCodes[0]);
                sh.SelectedWaypoint = Guid.Empty;
            }
            else
            {
                sh.SelectedRoutePoint = Guid.Empty;
                sh.SelectedWaypoint = Guid.Empty;
            }
        }

        /// <summary>
        /// Hidden routes are uncached before the library dialog closes; then CheckSelectRoute
        /// restores the matching context panel.
        /// </summary>
        private void ReturnFromRouteLibrary(object sender, MultiChangedEventArgs e)
        {            
			SharedModuleManager.RouteHandler.UncacheHiddenRoutes();
            ReturnDialog();
            CheckSelectRoute();
        }

        /// <summary>
        /// Same as leaving the route library, but without uncaching hidden routes.
        /// </summary>
        private void ReturnFromRouteDetails(object sender, MultiChangedEventArgs e)
        {
            ReturnDialog();
            CheckSelectRoute();
        }

        /// <summary>
        /// Acts only when no dialog remains open. Context B is entered when a route point is
        /// selected and context C when only a route is selected. With no route selected, nothing
        /// happens.
        /// </summary>
        private void CheckSelectRoute()
        {
            if (!_ChartPane.HasOpenDialogs)
            {
                SelectionHandler sh = SharedModuleManager.SelectionHandler;
                if (sh.SelectedRoute != Guid.Empty)
                {
                    if (sh.SelectedRoutePoint != Guid.Empty)
                    {
                        GoSubContextB();
                    }
                    else
                    {
                        GoSubContextC();
                    }
                }
            }
        }

        /// <summary>
        /// Remove Routepoint
        /// </summary>
        private void DoRemoveRoutePointFromContextB(object sender, MultiChangedEventArgs e)
        {
            // RemoveRoutePoint reports the route kind before removal. Temporary means one point
            // remains, so the context panel is left. Standard moves to context C. Error leaves
            // navigation as it is.
            RouteType routeType = RemoveRoutePoint();
            switch (routeType)

            {
                case RouteType.Temporary:
                    Return();
                    break;
                case RouteType.Standard:
                    GoToContextC();
                    break;
            }
        }

        /// <summary>
        /// Grid-button variant: the result is ignored, so the dialog stays open after the point is
        /// removed.
        /// </summary>
        private void DoRemoveRoutePoint(object sender, MultiChangedEventArgs e)
        {
            RemoveRoutePoint();
        }

        /// <summary>
        /// Remove Routepoint
        /// </summary>
        /// <returns>the Routetype before the removal or Routetype.Error if error</returns>
        private RouteType RemoveRoutePoint()
        {                        
            // Removal needs the edit lease; if refused, V126 is shown and Error is returned before
            // anything changes. Once the lease is granted, the finally block releases it on every
            // exit, including the early Error return and any exception.
            if(!SharedModuleManager.LeaseHandler.RequestEditLease()) {
                GoSub("V126");
                return RouteType.Error;
            }
            try {
                var rh = SharedModuleManager.RouteHandler;
                var sh = SharedModuleManager.SelectionHandler;
                var uoHandler = SharedModuleManager.UserObjectHandler;
                Guid selectedRouteId = sh.SelectedRoute;
                Guid selectedRoutePoint = sh.SelectedRoutePoint;

                var r = rh.Route(selectedRouteId);
                var rp = r.Point(selectedRoutePoint);

                // A selected point that the route does not contain yields Error, and nothing is
                // deleted.
                if (rp == null) {
                    return RouteType.Error;
                }

                // if the route point is associated with a user object
                // delete it if it is auto delete and no longer used anywhere
                Guid wpId = rp.WaypointID;
                // The linked user object is deleted only when it is marked AutoDelete and this
                // route point is its only waypoint reference. A waypoint used by two route points
                // is kept.
                if (wpId != Guid.Empty) {
                    UserObject uo = uoHandler.UserObject(wpId);
                    if (uo != null && uo.AutoDelete) {
                        int references = rh.WaypointReferences(rp.WaypointID).Length;
                        if (references == 1) {
                            uoHandler.Delete(wpId);
                        }
                    }
                }                                
                // The kind is decided before deletion: a 2-point route gives Temporary because one
                // point will remain, and a 5-point route gives Standard.
                RouteType rt = r.Count == 2 ? RouteType.Temporary : RouteType.Standard;
                
                rh.DeleteRoutePoint(selectedRouteId, selectedRoutePoint);
                return rt;
            } finally {
                SharedModuleManager.LeaseHandler.CancelEditLease();
            }
		}
        
        /// <summary>
        /// Adds the selected waypoint to the details route
        /// </summary>
        private void DoAddWaypointToRouteDetails(object sender, MultiChangedEventArgs e)
        {            
            // Fills the waypoint library dialog and sets InsertInDialog mode before opening it.
            // That mode makes closing the dialog insert into the details route, and cancelling
            // close only this dialog.
            PopulateWaypointLibDialog(_dialogSelectWaypoint);
            _SelectWaypointMode = SelectWaypointModeEnum.InsertInDialog;
            GoSubDialog("_dialogSelectWaypoint");
        }
        /// <summary>
        /// Handles the moving of the RoutePoint up one level in the Route
        /// </summary>
        private void DoMoveWaypointUp(object sender, MultiChangedEventArgs e)
        {
            // shouldn't need to compensate for phantom first row because I have disabled the button on the first row
            Route route = GetSelectedRoute();

            // The grid row index minus 1 gives the route point index. Row 3 gives index 2, which
            // is swapped with index 1. A false result from the swap closes the top dialog and
            // shows V126.
            int wptindex = _dialogRouteDetails.GridCurrentSelectedRowIndex - 1;

            if (wptindex > 0) // can't move top point down, because the top point is shown separately above the grid box
            {
                if (SharedModuleManager.RouteHandler.SwapRoutePoints(route, wptindex, wptindex - 1) == false)
                {
                    ReturnDialog();
                    GoSub("V126");
                }
            }
        }

        /// <summary>
        ///  Handles the moving of the RoutePoint down one level in the Route
        /// </summary>
        private void DoMoveWaypointDown(object sender, MultiChangedEventArgs e)
        {
            // shouldn't need to compensate for phantom first row because I have disabled the button on the first row
            Route route = GetSelectedRoute();            
            // Row 3 gives index 2, which is swapped with index 3. The bound check needs index + 1
            // to exist: with Count 4, indexes up to 2 can move down.
            int wptindex = _dialogRouteDetails.GridCurrentSelectedRowIndex - 1;
            // can't move bottom point, because there is no next row down
            if (wptindex < route.Count - 1)
            {
                if (SharedModuleManager.RouteHandler.SwapRoutePoints(route, wptindex, wptindex + 1) == false)
                {
                    ReturnDialog();
                    GoSub("V126");
                }
            }
        }

        /// <summary>
        /// Opening point details is allowed only while no other station edits the selected route.
        /// The first selected row code names the route point; UpdateRouteDetailsButtons enables the
        /// details button only while a row is selected.
        /// </summary>
        private void DoDialogShowRoutePointDetails(object sender, MultiChangedEventArgs e)
        {
            if (!SharedModuleManager.LeaseHandler.IsOtherEditingSelectedRoute())
            {
                Route route = SharedModuleManager.RouteHandler.Route(SharedModuleManager.SelectionHandler.SelectedRoute);
                RoutePoint routePoint = route.Point(new Guid(_dialogRouteDetails.GridSelectedRowCodes()[0]));
                PopulateWaypointDetails(routePoint);
                GoSubDialog("_dialogWaypointDetails");
            }
            else
            {
                ReturnDialog();
                GoSub("V126");
            }
        }

        /// <summary>
        /// Disables (or enables) buttons on the Route Details dialog depending if item selected, number of items in route, etc
        /// </summary>
        private bool UpdateRouteDetailsButtons()
        {
            // isVoyage is true when the selected row's route point is the one the voyage is
            // currently heading for.
            var rowCodes = _dialogRouteDetails.GridSelectedRowCodes();
            bool wptSelected = rowCodes != null && rowCodes.Length > 0;
            var selectedRow = _dialogRouteDetails.GridCurrentSelectedRowIndex;
            var rows = _dialogRouteDetails.RowCount;
            Guid rpGuid = wptSelected ? new Guid(rowCodes[0]) : Guid.Empty;
            bool isVoyage = rpGuid != Guid.Empty && rpGuid == SharedModuleManager.VoyageHandler.CurrentRoutePointID;
                       
            var enableModifyingActiveRoute = true;
            // When this dialog shows the active route, the rows within one row of the current
            // point cannot be moved. If the current point is at index 3, its row is 4, so selected
            // rows 3 to 5 disable Move Up and Move Down. A row index of 0 or less skips this
            // check.
            var activeRoute = SharedModuleManager.RouteHandler.Route(SharedModuleManager.VoyageHandler.CurrentRouteID);
            if (activeRoute != null && _dialogRouteDetails.ID == activeRoute.ID) {
                var currentRowIndex = 1 + activeRoute.Index(SharedModuleManager.VoyageHandler.CurrentRoutePointID);
                if(currentRowIndex >0 && selectedRow >= currentRowIndex-1 && selectedRow <= currentRowIndex+1)
                    enableModifyingActiveRoute = false;
            }

            // Remove needs a selected row that is not the current voyage point, and more than two
            // rows. Move Up needs row 2 or later, and Details needs any selection. The return
            // value reports whether a row is selected.
            SetDialogButtonState_RouteDetails("btnRemoveWaypoint", wptSelected && !isVoyage && rows > 2);
            SetDialogButtonState_RouteDetails("btnMoveUp", selectedRow >= 2 && enableModifyingActiveRoute);

            // Only allow to move down if an item is selected, it is not the second from the bottom, and it is not
            // the top item (we call the route's first item the top, and the last row in the dialog is the bottom)
            SetDialogButtonState_RouteDetails("btnMoveDown", selectedRow > 0 && selectedRow < rows && enableModifyingActiveRoute);
            SetDialogButtonState_RouteDetails("btnWaypointDetails", wptSelected);
            return wptSelected;
        }

        private void SetDialogButtonState_RouteDetails(string btn, bool val)
        {
            SetDialogButtonState(_dialogRouteDetails, "MainPanel", btn, val);            
        }
        #endregion Route Details

        #region Select Waypoint Dialog

        /// <summary>
        /// SelectedWaypoint mirrors the first selected row code, or Guid.Empty when no row is
        /// selected. OK is enabled only while a waypoint is selected.
        /// </summary>
        private void _dialogSelectWaypoint_GridRowSelected(object sender, GridRowSelectedEventArgs e)
        {
            string[] rowCodes = _dialogSelectWaypoint.GridSelectedRowCodes();
            bool wptSelected = rowCodes != null && rowCodes.Length > 0;
            if (wptSelected)
            {
                SharedModuleManager.SelectionHandler.SelectedWaypoint = new Guid(rowCodes[0]);
            }
            else
            {
                SharedModuleManager.SelectionHandler.SelectedWaypoint = Guid.Empty;
            }
            SetButtonState(_dialogSelectWaypoint.DialogMenu.GetButton("btnOK"), wptSelected);
        }

        /// <summary>
        /// Called when the user cancels out of the Select Waypoint Dialog
        /// </summary>
        private void DoCancelSelectWaypointDialog(object sender, MultiChangedEventArgs e)
        {
            // GoTo mode closes all dialogs and returns from the sub-mode. InsertInDialog closes
            // only this dialog, leaving route details open. AddToEditedRoute closes all dialogs
            // without calling Return.
            switch (_SelectWaypointMode)
            {
                case SelectWaypointModeEnum.GoTo:
                    ReturnAllDialogs();
                    Return();
                    break;

                case SelectWaypointModeEnum.InsertInDialog:
                    ReturnDialog();
                    break;

                case SelectWaypointModeEnum.AddToEditedRoute:
                    ReturnAllDialogs();
                    break;
			}
        }

        /// <summary>
        /// Called when the user selects a new waypoint from the Select Waypoint Dialog
        /// </summary>
        private void DoCloseSelectWaypointDialog(object sender, MultiChangedEventArgs e)
        {                                    
            // The mode set by whoever opened the dialog decides what the selection is used for. In
            // each mode, a Guid.Empty selection only closes dialogs.
            var selectedWP = SharedModuleManager.SelectionHandler.SelectedWaypoint;
            switch (_SelectWaypointMode)
            {
                case SelectWaypointModeEnum.GoTo:
                    ReturnAllDialogs();
                    Return();  
                    if (selectedWP != Guid.Empty) {
                        // The waypoint is made visible first because its position is read right
                        // after.
                        UserObject wp = EnsureUserObjectVisible(selectedWP);
                        SharedModuleManager.VoyageHandler.GoToPosition(wp.Position);
                    }
                    break;
                case SelectWaypointModeEnum.InsertInDialog:
                {
                    ReturnDialog();                                                           
                    var sh = SharedModuleManager.SelectionHandler;
                    var rh = SharedModuleManager.RouteHandler;

                    if (selectedWP != Guid.Empty) {
                        var r = rh.Route(sh.SelectedRoute);
                        UserObject wp = EnsureUserObjectVisible(selectedWP);
                        // Inserts at the index of the selected route point, or at -1 when none is
                        // selected. A Guid.Empty result means the insertion was refused, so V126
                        // is shown.
                        int index = sh.SelectedRoutePoint == Guid.Empty ? -1 : r.Index(sh.SelectedRoutePoint);
                        Guid rpId = rh.InsertRoutePoint(sh.SelectedRoute, index, wp.Position, selectedWP);
                        if (rpId == Guid.Empty) {
                            // Show a message why they cannot add
                            GoSub("V126");
                            return;
                        }
                    }
                }
                break;
                case SelectWaypointModeEnum.AddToEditedRoute:
                {
                    ReturnAllDialogs();
                    if (selectedWP != Guid.Empty) {
                        UserObject wp = EnsureUserObjectVisible(selectedWP);
                        Guid editid = SharedModuleManager.SelectionHandler.Edited;

                        // find the route
                        Layer l;
                        // Finds the route shape being edited on the canvas by the edited ID. A new
                        // point shape is linked to the waypoint and inserted at the start when the
                        // add-to-beginning button's first child is chosen; otherwise it is
                        // appended. It is then added to the EditRoute layer.
                        var rs = (RouteShape) Canvas.FindFirst(new SearchByRouteID(editid), out l);


                        // create a new routepoint and add it to the shape
                        RoutePointShape rps = new RoutePointShape(rs, wp.Position);
                        rps.WaypointID = selectedWP;

                        var addToBeginningButton = _ChartPane.ApplicationMenu.GetButton("CreateRoutePanel", "btnAddWaypointToBeginning");
                        
                        if (addToBeginningButton.CurrentSelectedChildIndex == 0)
                        {
                            rs.Insert(0, rps);
                        }
                        else
                        {
                            rs.Append(rps);
                        }

                        // find the layer
                        Canvas.GetLayer("EditRoute").Add(rps);
                    }
                    break;
                }              
			}            
        }

        /// <summary>
        /// Shows the user object under the canvas settings when it is missing or not displayed,
        /// then reads it again so the caller gets the refreshed object.
        /// </summary>
        private UserObject EnsureUserObjectVisible(Guid wpid)
        {
            UserObject wp = SharedModuleManager.UserObjectHandler.UserObject(wpid);
            if (wp == null || !wp.Display) {
                SharedModuleManager.UserObjectHandler.Show(wpid, Canvas.SettingsID);
                wp = SharedModuleManager.UserObjectHandler.UserObject(wpid);
            }
            return wp;
        }

        #endregion Select Waypoint Dialog

        #region Select Route Dialog

        /// <summary>
        /// A selected row selects that route with no route point or waypoint; no selection clears
        /// the selection. OK is enabled to match.
        /// </summary>
        private void _dialogSelectRoute_GridRowSelected(object sender, GridRowSelectedEventArgs e)
        {
            string[] rowCodes = _dialogSelectRoute.GridSelectedRowCodes();
            bool routeSelected = rowCodes != null && rowCodes.Length > 0;
            if (routeSelected)
            {
                SharedModuleManager.SelectionHandler.Select(new Guid(rowCodes[0]), Guid.Empty, Guid.Empty);
            }
            else
            {
                SharedModuleManager.SelectionHandler.Deselect();
            }
            SetButtonState(_dialogSelectRoute.DialogMenu.GetButton("btnOK"), routeSelected);
            
        }

        /// <summary>
        /// Called when the user cancels out of the Select Route Dialog
        /// </summary>
        private void DoCancelSelectRouteDialog(object sender, MultiChangedEventArgs e)
        {
            ReturnAllDialogs();
            Return();
        }
        /// <summary>
        /// Called when the user selects a new route from the Select Route Dialog
        /// </summary>
        private void DoCloseSelectRouteDialog(object sender, MultiChangedEventArgs e)
        {           
            // After the dialogs close, a selected route is shown, brought into view and handed to
            // the voyage handler to follow, with Guid.Empty as the route point. If following
            // fails, V126 is shown.
            ReturnAllDialogs();
            Return();
            var selectedRoute = SharedModuleManager.SelectionHandler.SelectedRoute;
            if (selectedRoute != Guid.Empty)
            {
                var rh = SharedModuleManager.RouteHandler;
                rh.Show(selectedRoute, Canvas.SettingsID);
                FindRouteOnChart(rh.Route(selectedRoute));
				if (!SharedModuleManager.VoyageHandler.FollowRoute(selectedRoute, Guid.Empty)) {
					GoSub("V126");
				}
            }            
        }
        #endregion Select Route Dialog

        #region Chart Overlays

        /// <summary>
        /// The row code is parsed as an int ID; int.Parse throws on non-numeric text. The first
        /// child of the enabled button means on. Four IDs set a SettingsDispatcher flag. Any other
        /// ID toggles the chart handler's layer, and MapScale is reassigned to itself to redraw.
        /// All dialogs close afterwards.
        /// </summary>
        private void DoEnableOverlay(object sender, MultiChangedEventArgs e)
        {
            string[] rowCodes = _dialogOtherOverlays.GridSelectedRowCodes();
            if (rowCodes.Length == 0)
                return;
            var vadID = int.Parse(rowCodes[0]);
            var enabledButton = _dialogOtherOverlays.DialogMenu.GetButton("MainPanel", "btnOverlayEnabled");
            var enable = enabledButton.CurrentSelectedChildIndex == 0;
            switch (vadID)
            {
                case 188:
                    SettingsDispatcher.RoadsPOI = enable;
                    break;
                case 185:
                    SettingsDispatcher.GMDSSAreas = enable;
                    break;
                case 186:
                    SettingsDispatcher.SARStations = enable;
                    break;
                case 193:
                    SettingsDispatcher.Terrain = enable;
                    break;
                default:
                    SharedModuleManager.ChartHandler.SetLayerEnabled(vadID, enable);
                    Canvas.MapScale = Canvas.MapScale; // cheesy refresh
                    break;
            }
			ReturnAllDialogs();
        }

        /// <summary>
        /// Hides the chart overlays dialog
        /// </summary>
        private void ReturnChartOverlaysDialog(object sender, MultiChangedEventArgs e)
        {            
            ReturnAllDialogs();
        }
        
        private void _dialogOtherOverlays_GridRowSelected(object sender, GridRowSelectedEventArgs e)
        {            
            // With no row selected, the enabled button's extra text is cleared and it is left
            // unchanged otherwise.
            if (_dialogOtherOverlays.GridSelectedRowCodes().Length == 0) {
                var mb = _dialogOtherOverlays.DialogMenu.GetButton("MainPanel", "btnOverlayEnabled");
                mb.AdditionalButtonText = String.Empty;
                return;
            }
            // The enabled button is set on when column 1 of the selected row equals the translated
            // "Yes", matching what YesNo wrote in PopulateChartOverlays.
            var vad = int.Parse(_dialogOtherOverlays.GridSelectedRowCodes()[0]);
            string yesno = _dialogOtherOverlays.GridGetCellText(e.SelectedRowIndex, 1);
            bool enable = yesno == LT.Get("Yes");
            SetDialogButtonValue(_dialogOtherOverlays, "MainPanel", "btnOverlayEnabled", enable);
        }

        /// <summary>
        /// Rebuilds the overlay grid between BeginAdd and EndAdd. Each row's code is the database
        /// ID, and its two fields are the description and a yes/no state. The same four IDs that
        /// DoEnableOverlay routes to settings read their state from Canvas properties; the others
        /// use vad.Enabled. The enabled button's value is reset afterwards.
        /// </summary>
        private void PopulateChartOverlays()
        {   
            NavScrollingGridDialog dlg = _dialogOtherOverlays;
            dlg.GridDeleteAllRows();

            ChartHandler.VADInfo[] vads = SharedModuleManager.ChartHandler.GetSupplementaryDatabases();
            dlg.BeginAdd();
            foreach (ChartHandler.VADInfo vad in vads) {
                bool enabled;
                int id = vad.ID;
                switch(id) {
                    case 188:
                        enabled = Canvas.RoadsPOI;
                        break;
                    case 185:
                        enabled = Canvas.GMDSSAreas;
                        break;
                    case 186:
                        enabled = Canvas.SARStations;
                        break;
                    case 193:
                        enabled = Canvas.Terrain;
                        break;
                    default:                                           
                        enabled = vad.Enabled;
                        break;
                }
                string[] fields = { vad.Description, YesNo(enabled) };                
                dlg.GridAddRow(vad.ID.ToString(), fields);
            }
            dlg.EndAdd(1);                
            SetDialogButtonValue(dlg, "MainPanel", "btnOverlayEnabled", String.Empty);       
        }
        #endregion Chart Overlays

        #region Route Library

        /// <summary>
        /// Buttons are updated after the details dialog is shown, so they reflect its freshly
        /// filled grid.
        /// </summary>
        private void DoRouteDetailsFromRouteLibrary(object sender, MultiChangedEventArgs e)
        {            
            PopulateRouteDetails(GetSelectedRoute());
            GoSubDialog("_dialogRouteDetails");
            UpdateRouteDetailsButtons();
        }

        /// <summary>
        /// Make a copy of the selected route. Selects the new route.
        /// </summary>
        private void DoCopyRoute(object sender, MultiChangedEventArgs e)
        {
            // The copy is named with " Copy" appended, so a route named "Harbour" becomes "Harbour
            // Copy". The selection moves to the new route.
            Route route = GetSelectedRoute();
            Guid newRouteId = SharedModuleManager.RouteHandler.CopyRoute(route.ID, route.Name + " Copy");
            SharedModuleManager.SelectionHandler.Select(newRouteId, Guid.Empty, Guid.Empty);
        }

        /// <summary>
        /// Displays the selected route on the chart
        /// </summary>
        private void DoDisplayRoute(object sender, MultiChangedEventArgs e)
        {            
            // The first selected row code names the route. The template's DomainData "Yes" shows
            // it and "No" hides it; any other value leaves visibility unchanged. The button value
            // is set from the template text first, then from DomainData.
            Guid routeID = new Guid(_dialogRouteLibrary.GridSelectedRowCodes()[0]);
            var rh = SharedModuleManager.RouteHandler;
            SetDialogButtonValue(_dialogRouteLibrary, "MainPanel", "btnDisplayRoute", e.EventTemplate.Text);
            switch (e.EventTemplate.DomainData)
            {
                case "Yes":
                {
                    rh.Show(routeID, Canvas.SettingsID);
                    break;
                }
                case "No":
                {
                    rh.Hide(routeID, Canvas.SettingsID);
                    break;
                }
            }
            SetDialogButtonValue(_dialogRouteLibrary, "MainPanel", "btnDisplayRoute", e.EventTemplate.DomainData);
        }
        #endregion Route Library

        /// <summary>
        /// Selects and shows the route, closes the dialog, and brings the route into view before
        /// editing starts. When the route handler grants editing, ViewHandler is recorded as the
        /// editor; otherwise V126 is shown.
        /// </summary>
        private void DoEditOnChart(object sender, MultiChangedEventArgs e)
        {            
            SelectionHandler sh = SharedModuleManager.SelectionHandler;
            RouteHandler rh = SharedModuleManager.RouteHandler;

            sh.SelectedRoute = GetSelectedRoute().ID;
            rh.Show(sh.SelectedRoute, Canvas.SettingsID);
            Route route = rh.Route(sh.SelectedRoute);
            ReturnDialog();
            FindRouteOnChart(route);
            
            if (rh.BeginEditRoute(route.ID))
            {
                sh.EditedBy = ViewHandler;              
            }
            else
            {
                GoSub("V126");
            }
        }
        #endregion Dialog Event handlers
    }
}
