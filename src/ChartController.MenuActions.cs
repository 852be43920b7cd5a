/*
 * Handles the chart controller's menu actions for AIS lists and details, chart and tide queries,
 * route, track and waypoint libraries, range-bearing, radar and MARPA panels, and overlay toggles.
 * Each handler reads state from the shared modules reached through SharedModuleManager, fills a
 * dialog, then opens it by its key with GoSubDialog. Several fields link handlers across calls.
 * DoQueryChart sets _Photos and _TideDiagram, and the photo and tide-date handlers depend on them.
 * ReturnObjectInfoDialog and ReturnTideDialog clear them again. Dialogs that get a new app control
 * each time they open are closed through ReturnFromGenericDialog, which disposes that control
 * before popping the dialog.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Obdatra.Applications.Common;
using Torrimex.Obdatra.Common;
using Torrimex.Obdatra.Common.DateTimeProvider;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.Core.Commands;
using Torrimex.Obdatra.Core.Database;
using Torrimex.Obdatra.EventMediatorInterface;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.Logging;
using Torrimex.Obdatra.RoutesTracks;
using Torrimex.Obdatra.SetupProperties;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.SharedLocalModules.AIS;
using Torrimex.Obdatra.SharedUI;
using Torrimex.Obdatra.SharedUI.RangeBearing;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Toolkit.LanguageTranslation;
using TCompute = Torrimex.Toolkit.Compute;

namespace Torrimex.Obdatra.Applications.Chart
{
    public sealed partial class ChartController:
        ControllerBase,
        Torrimex.Obdatra.Applications.AbstractChart.IChartController
    {
        //D323 7.1.8 Advanced AIS Screens
        private void DoAISObjectDetails(object sender, MultiChangedEventArgs e) {
            // Nothing opens unless AIS is enabled and at least one object is known. A null result
            // from Find, meaning no object matches the selected source key, also leaves the dialog
            // closed.
            AISHandler aisHandler = SharedModuleManager.AISHandler;
            if (aisHandler.Enabled && aisHandler.AISObjectsCount > 0) {
                string currentshipkey = aisHandler.SelectedAISSourceKey;
                AISRemoteShipInfo shipinfo = aisHandler.Find(currentshipkey);
                if (shipinfo != null) {
                    // The "aislong" format string passed to AISFormatProvider gives the multi-line
                    // text. A new PlainTextBrowser is made on each call and handed to the dialog.
                    // ReturnAISDetailsDialog disposes it later through ReturnFromGenericDialog.
                    string longinfo = string.Format(new AISFormatProvider(), "{0:aislong}", shipinfo);
                    PlainTextBrowser browser = new PlainTextBrowser();
                    _dialogAISDetails.SetAppControl(browser);
                    browser.SetText(longinfo);
                    //set the tracking history button on/off state here
                    MultiButton.SetOnOff(_dialogAISDetails.DialogMenu.GetButton("MainPanel", "btnTrackingHistoryOn"), aisHandler.TrackingHistoryOn);
                    // The dialog opens only after its browser text and tracking-history button are
                    // set, so it appears already filled.
                    GoSubDialog("_dialogAISDetails");
                }
            }
        }

        //D323 7.1.8 Advanced AIS Screens
        private void DoAISMsgDetails(object sender, MultiChangedEventArgs e) {
            //can't be here if DoAISMessagesList has never run, but just to be certain...
            if (_dialogAISMessagesList == null) return;
            AISHandler aisHandler = SharedModuleManager.AISHandler;
            // Requires at least one stored safety message, unlike DoAISMessagesList, which opens
            // even when the message list is empty.
            if (aisHandler.Enabled && aisHandler.AISMsgCount > 0) {
                // Uses the message key last selected in the messages list dialog. A null result
                // means that key no longer matches a message.
                AISSafetyMessage msg = aisHandler.GetMessage(aisHandler.SelectedAISMsgKey);
                if (msg != null) {
                    string longinfo = string.Format(new AISFormatProvider(), "{0:aislong}", msg);
                    PlainTextBrowser browser = new PlainTextBrowser();
                    _dialogAISMsgDetails.SetAppControl(browser);
                    browser.SetText(longinfo);
                    GoSubDialog("_dialogAISMsgDetails");
                }
            }
        }

        /// <summary>
        /// Handler for the AIS Message list 'Find'.  Setup the SelectedAISSourceKey and goto the Find AIS code
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DoAISMsgFindOnChart(object sender, MultiChangedEventArgs e) {
            //can't be here if DoAISMessagesList has never run, but just to be certain...
            if (_dialogAISMessagesList == null) return;
            AISHandler aisHandler = SharedModuleManager.AISHandler;
            if (aisHandler.Enabled && aisHandler.AISMsgCount > 0) {
                AISSafetyMessage msg = aisHandler.GetMessage(aisHandler.SelectedAISMsgKey);
                if (msg != null) {
                    // The message ID, as a string, becomes the selected source key.
                    // DoAISFindObjectOnChart then works on the object with that key, as if it had
                    // been picked in the ship list.
                    aisHandler.SelectedAISSourceKey = msg.ID.ToString();
                    DoAISFindObjectOnChart(sender, e);
                }
            }
        }

        private void DoAISList(object sender, MultiChangedEventArgs e)
        {
            AISHandler aisHandler = SharedModuleManager.AISHandler;
            // The ship list opens only when AIS is enabled and has at least one object, so an
            // empty ship list is never shown.
            if (aisHandler.Enabled && aisHandler.AISObjectsCount > 0)
            {
                // The sort button is set before the rows are filled, so the button and the order
                // of the list agree.
                SetAISListDialogButtons();
                _dialogAISList.UpdateAISList(aisHandler.GetSortedAISSourcesStrings(), aisHandler.SelectedAISSourceKey);
                GoSubDialog("_dialogAISList");
            }
        }

        //D323 7.1.8 Advanced AIS Screens
        private void DoAISMessagesList(object sender, MultiChangedEventArgs e) {
            AISHandler aisHandler = SharedModuleManager.AISHandler;
            // Only Enabled is checked here, so the messages list opens even with zero messages.
            // DoAISMsgDetails and DoAISMsgFindOnChart depend on this dialog having been created
            // first.
            if (aisHandler.Enabled) {
                SetAISMessagesListDialogButtons();
                _dialogAISMessagesList.UpdateAISList(aisHandler.GetSortedAISMessagesStrings(), aisHandler.SelectedAISMsgKey);
                GoSubDialog("_dialogAISMessagesList");
            }
        }

        private void SetAISListDialogButtons() {
            // sort buttons set from current setup
            MultiButton sortByBtn = _dialogAISList.DialogMenu.GetButton("MainPanel", "btnSortBy");
            // The button value is the enum member's name. The button must therefore offer values
            // spelled exactly like the ShipListSortBy members.
            MultiButton.SetValue(sortByBtn, SharedModuleManager.AISHandler.ShipListSortBy.ToString());
        }

        //D323 7.1.8 Advanced AIS Screens
        private void SetAISMessagesListDialogButtons() {
            // sort buttons set from current setup
            MultiButton sortByBtn = _dialogAISMessagesList.DialogMenu.GetButton("MainPanel", "btnSortBy");
            // Same rule as the ship list: the button value must match a SafetyMessagesListSortBy
            // member name.
            MultiButton.SetValue(sortByBtn, SharedModuleManager.AISHandler.SafetyMessagesListSortBy.ToString());
        }

        private void UpdateAISList() {
            // Refreshes only a ship list that exists, is not disposed and is on screen. Otherwise
            // AIS updates would rebuild a hidden or dead dialog.
            if (_dialogAISList == null || _dialogAISList.IsDisposed || !_dialogAISList.Visible) return;
            AISHandler aisHandler = SharedModuleManager.AISHandler;
            _dialogAISList.UpdateAISList(aisHandler.GetSortedAISSourcesStrings(), aisHandler.SelectedAISSourceKey);
        }

        //D323 7.1.8 Advanced AIS Screens
        private void UpdateAISSafetyMessages() {
            // Same visibility guard as UpdateAISList, applied to the safety messages dialog.
            if (_dialogAISMessagesList == null || _dialogAISMessagesList.IsDisposed || !_dialogAISMessagesList.Visible) return;
            AISHandler aisHandler = SharedModuleManager.AISHandler;
            _dialogAISMessagesList.UpdateAISList(aisHandler.GetSortedAISMessagesStrings(), aisHandler.SelectedAISMsgKey);
        }

        private void AISHandler_AISUpdateEvent(object sender, AISUpdateDataEventArgs e)
        {
            // Any exception from the refresh is swallowed, so a failed list update never
            // propagates back into the code that raised the AIS update event.
            try
            {
                UpdateAISList();
            }
            catch (Exception) { }
        }

        private void DoQueryChart(object sender, MultiChangedEventArgs e)
        {
            MultiButton btn = _ChartPane.ApplicationMenu.GetButton("btnQueryChart");
            // The button's current translated caption selects the mode. When it reads the
            // tide-details text, the tide diagram opens. Any other caption runs a chart query at
            // the marker.
            if (btn.Text == LT.Get("Tide|Details"))
            {
                Guid stationID = SharedModuleManager.SelectionHandler.SelectedTide;
                // Guid.Empty means no tide station is selected, and the button then does nothing.
                if (stationID != Guid.Empty)
                {
                    // The canvas's tide diagram is kept in _TideDiagram. The next-day,
                    // previous-day, today and date handlers work on it until ReturnTideDialog
                    // clears it.
                    _TideDiagram = Canvas.TideDiagram;
                    _TideDiagram.CurrentUtc = NSDateTime.Instance.UtcNow;
                    _TideDiagram.StationID = stationID;
                    // The diagram starts in local time, and the UTC button is set "Off" below so
                    // that the button matches.
                    _TideDiagram.OutputUtc = false;
                    _TideDiagram.Redraw();
                    _dialogTides.DialogTitle = TideDialogTitle(_TideDiagram.StationName);
                    _dialogTides.SetAppControl(_TideDiagram);
                    SetDialogButtonValue(_dialogTides, "MainPanel", "btnUtc", "Off");
                    GoSubDialog("_dialogTides");
                }

            }
            else
            {
                try
                {
                    GlobePoint markerPosition = SharedModuleManager.SelectionHandler.MarkerPosition;

                    // D323-8.2.1.2.3 New Chart Pictures Functionality
                    ChartObjectInfo chartinfo = Canvas.FullInfo(markerPosition);
                    // The pictures are kept so that the Photos button, and the case below with
                    // only pictures, can show them later.
                    this._Photos = chartinfo.Pictures;

                    // The search radius for waypoints is ChartQueryArea divided by
                    // Canvas.Resolution, taken as metres. For example, 20 / 0.5 gives 40 m.
                    Distance distance = Distance.Meters(AppSettingsHelper.ChartQueryArea / Canvas.Resolution);
                    ChartObjectInfo waypointInfo = SharedModuleManager.UserObjectHandler.GetWaypointInfo(markerPosition, distance);
                    string chartObjectStr = chartinfo.LongInfo.Trim();
                    // This joined string is used only to test whether both texts are empty. A null
                    // LongInfo joins as empty.
                    string queryText = chartObjectStr + waypointInfo.LongInfo;
                    bool photosAvailable = (this._Photos != null && this._Photos.Length > 0);

                    // With no text at all, the result is null when pictures exist, which goes
                    // straight to the photos, or else the translated no-info text. With no
                    // waypoint text, only the chart text is used. Otherwise the chart text, a
                    // blank line, a "►" waypoints heading and the waypoint text are joined.
                    if (queryText == string.Empty)
                        queryText = photosAvailable ? null : LT.Get("_NoQueryInfo");
                    else if (string.IsNullOrEmpty(waypointInfo.LongInfo))
                        queryText = chartObjectStr;
                    else
                        queryText = chartObjectStr + Environment.NewLine + Environment.NewLine +
                         "►" + LT.Get("Waypoints") + waypointInfo.LongInfo;

                    if (queryText == null)
                    {
                        ShowPhotos();
                    }
                    else
                    {
                        // The Photos button inside the info dialog is enabled only when the
                        // queried point has pictures.
                        SetButtonState(_dialogObjectInfo.DialogMenu.GetButton("btnPhotos"), photosAvailable);
                        PlainTextBrowser browser = new PlainTextBrowser();
                        _dialogObjectInfo.SetAppControl(browser);
                        browser.SetText(queryText);
                        GoSubDialog("_dialogObjectInfo");
                    }
                }
                catch (Exception ex)
                {
                    // Any failure while querying is logged at error level, and no dialog is
                    // opened.
                    TraceLogFilter.Default.WriteLine(TraceLevel.Error, "Query chart: {0}", ex.ToString());
                }
            }
        }

        private void DoSelectWaypointToFollow(object sender, MultiChangedEventArgs e)
        {
            PopulateWaypointLibDialog(_dialogSelectWaypoint);
            // The mode tells the shared select-waypoint dialog what to do with the chosen
            // waypoint. DoAddWaypointToEditedRoute opens the same dialog with a different mode.
            _SelectWaypointMode = SelectWaypointModeEnum.GoTo;
            GoSubDialog("_dialogSelectWaypoint");
        }
        private void DoGoToLatLong(object sender, MultiChangedEventArgs e)
        {
            GlobePoint Center = Canvas.Center;
            // The position dialog starts at the current canvas centre, not at the vessel position.
            _dialogPositionInput.Position = Center;

            //D238 - 3.3.2.5 Update Position/Marker Functionality
            //New ability to edit and add phantom loran co-ordinates
            bool phantomLoranEnabled = GlobalProperties.Instance.NavigationPhantomLoran;

            if (phantomLoranEnabled)
            {
                // Set up Phantom Loran GRI and TDs
                _dialogPositionInput.TDsTitle = LT.Get("TDs") + Environment.NewLine +
                        LT.Get("GRI")  + ":" + PhantomLoranCalc.GRI(GlobalProperties.Instance.NavigationGRIIndex);
                string tds = GlobalProperties.Instance.NavigationTDs;
                // TD values come from the stored GRI index, the canvas centre and the saved TDs
                // string, so they describe the same centre shown as latitude and longitude.
                TDPair td = new TDPair(GlobalProperties.Instance.NavigationGRIIndex, Center, tds);
                _dialogPositionInput.TDs = td;
            }
            // The TD fields are shown only when phantom loran is enabled. When it is off, the TD
            // title and values are left as they were.
            _dialogPositionInput.TDsVisible = phantomLoranEnabled;

            GoSubDialog("_dialogPositionInput");
        }

        private void DoSelectRouteToFollow(object sender, MultiChangedEventArgs e)
        {
            PopulateRouteLibDialog(_dialogSelectRoute);
            GoSubDialog("_dialogSelectRoute");
        }

        private void DoCancelFollowRoute(object sender, MultiChangedEventArgs e)
        {
            // The voyage is aborted before the selection is cleared and the button states are
            // refreshed, so the buttons reflect no active route when the menu returns.
            SharedModuleManager.VoyageHandler.AbortVoyage();
            Deselect();
            UpdateButtonStates();
            Return();
        }

        private void DoNextWaypoint(object sender, MultiChangedEventArgs e)
        {
            SharedModuleManager.VoyageHandler.FollowNext();
        }

        private void DoPreviousWaypoint(object sender, MultiChangedEventArgs e)
        {
            SharedModuleManager.VoyageHandler.FollowPrevious();
        }

        private void DoShowRouteLibrary(object sender, MultiChangedEventArgs e)
        {
            PopulateRouteLibDialog(_dialogRouteLibrary);
            GoSubDialog("_dialogRouteLibrary");
            // Button states are updated after the dialog is opened, unlike the waypoint library,
            // which updates them before opening.
            UpdateRouteLibraryButtons();
        }

        private void PopulateRouteLibDialog(NavScrollingGridDialog dialog)
        {
            // The routes are loaded into the handler's cache first, because GetCachedRouteIDs
            // below reads only that cache.
            SharedModuleManager.RouteHandler.RetrieveRoutes(RouteQueryType.Name, null);
            dialog.GridDeleteAllRows();
            dialog.GridSetHeaderRow(GetRouteLibHeaderRow());

            GlobePoint pos = SharedModuleManager.VoyageHandler.Position;
            Guid[] ids = SharedModuleManager.RouteHandler.GetCachedRouteIDs( false );

            int newSelectedRowIndex = -1;
            Guid selectedRouteId = SharedModuleManager.SelectionHandler.SelectedRoute;

            // GridSorter keeps each route ID paired with its display row, so sorting the rows by
            // column 1 keeps the ID with its row.
            GridSorter routesSortedByName = new GridSorter();
            foreach (Guid routeId in ids)
            {
                routesSortedByName.Add (routeId, RowFromRoute (routeId, pos));
            }

            routesSortedByName.StringSort( 1 );

            dialog.BeginAdd();

            for( int rowIndex = 0; rowIndex < routesSortedByName.Count; rowIndex++ )
            {
                object data;
                object[] objectRow;
                routesSortedByName.Result( rowIndex, out data, out objectRow );


                Guid managedRouteId = (Guid)data;

                dialog.GridAddRow( managedRouteId.ToString(), (String[])objectRow );

                if( managedRouteId == selectedRouteId )
                {
                    // The selected row is counted from 1, so -1 means the selected route is not in
                    // the list. For example, when the selected route sorts third, rowIndex is 2
                    // and newSelectedRowIndex is 3.
                    newSelectedRowIndex = rowIndex + 1;
                }
            }

            // The second argument is true only when the selected route was found. A value of -1
            // leaves no row selected.
            dialog.SetRowSelected( newSelectedRowIndex, newSelectedRowIndex > 0, true );
            // EndAdd takes a zero-based index, so 3 becomes 2, and -1 is passed through unchanged.
            dialog.EndAdd( newSelectedRowIndex==-1?-1:newSelectedRowIndex-1 );   // Scroll to the selected row
        }

        private void PopulateTrackLibDialog(NavScrollingGridDialog dialog)
        {
            // As with routes, the track cache must be loaded before GetCachedTrackIDs reads it.
            SharedModuleManager.TrackHandler.RetrieveTracks( TrackQueryType.Name, null );
            dialog.GridDeleteAllRows();
            dialog.GridSetHeaderRow(GetTrackLibHeaderRow());

            Guid[] ids = SharedModuleManager.TrackHandler.GetCachedTrackIDs();

            int newSelectedRowIndex = -1;
            Guid selectedTrackId = SharedModuleManager.SelectionHandler.SelectedTrack;

            GridSorter tracksSortedByName = new GridSorter();
            foreach (Guid trackId in ids)
            {
                tracksSortedByName.Add(trackId, RowFromTrack(trackId));
            }

			// Sorts on column 1, the same column as the route library.
			tracksSortedByName.StringSort(1);

            dialog.BeginAdd();

            for( int rowIndex = 0; rowIndex < tracksSortedByName.Count; rowIndex++ )
            {
                object data;
                object[] objectRow;
                tracksSortedByName.Result( rowIndex, out data, out objectRow );


                Guid managedTrackId = (Guid)data;

                dialog.GridAddRow( managedTrackId.ToString(), (String[])objectRow );

                if( managedTrackId == selectedTrackId )
                {
                    // Counted from 1 like the route library. EndAdd below converts the number back
                    // to zero-based.
                    newSelectedRowIndex = rowIndex + 1;
                }
            }

            dialog.SetRowSelected( newSelectedRowIndex, newSelectedRowIndex > 0, true );
            dialog.EndAdd( newSelectedRowIndex==-1?-1:newSelectedRowIndex-1 );   // Scroll to the selected row
        }

        private void DoShowWaypointLibrary(object sender, MultiChangedEventArgs e)
        {
            PopulateWaypointLibDialog(_dialogWaypointLibrary);
            UpdateWaypointLibraryButtons();
            GoSubDialog("_dialogWaypointLibrary");
        }
        
        private void PopulateWaypointLibDialog(NavScrollingGridDialog dialog)
        {
            GlobePoint position = SharedModuleManager.VoyageHandler.Position;
            SharedModuleManager.UserObjectHandler.RetrieveUserObjects(null, false);

            //D238 - 3.3.2.5 Update Position/Marker Functionality
            int TDGridHeight;
            if (GlobalProperties.Instance.NavigationPhantomLoran)
            {
                // Phantom loran rows need extra height for the TD text: 65 pixels on screens 600
                // pixels tall or less, otherwise 77. Without phantom loran the row height is 45.
                TDGridHeight = Screen.PrimaryScreen.Bounds.Height <= 600 ? 65 : 77;
                dialog.GridSetRowHeight(TDGridHeight);
            }
            else
                dialog.GridSetRowHeight(45);

            dialog.GridDeleteAllRows();
            dialog.GridSetHeaderRow(GetWaypointLibHeaderRow());

            // Get ids, clear the grid, build the table, select the given id, if any,
            // and scroll it into view.
            Guid[] ids = SharedModuleManager.UserObjectHandler.GetCachedUserObjectIDs();

            // combine all guids and their associated grid rows without cntrls
            // this means that the user sees sort by name, but for bearing, 
            // distance and waypoint type both the column and sort are correct.
            // so sort by the correct second column display.
            Layer waypointLayer = Canvas.GetLayer("WayPoint");
            int newSelectedRowIndex = -1;
            Guid selectedWPId = SharedModuleManager.SelectionHandler.SelectedWaypoint;

            GridSorter wpsSortedByName = new GridSorter();
            foreach (Guid wpId in ids)
            {
                // Each row is built with the waypoint layer and the vessel position, so the
                // bearing and distance columns are worked out from the current position.
                wpsSortedByName.Add(wpId, RowFromUserObject(wpId, waypointLayer, position));
            }

			// Sorting is on column 2 because column 1 holds the icon key, which is replaced by an
			// image below.
			wpsSortedByName.StringSort(2);

            dialog.BeginAdd();
            {
                for (int rowIndex = 0; rowIndex < wpsSortedByName.Count; rowIndex++) 
                {
                    try
                    {
                        object data;
                        object[] objectRow;
                        wpsSortedByName.Result(rowIndex, out data, out objectRow);

                        // check if waypoint type
                        String iconKey = (String)objectRow[1];
                        String[] iconKeyParts = iconKey.Split(new Char[] { '-' });
                        byte colourIndex = Byte.Parse(iconKeyParts[1]);

                        Color ObjectColor = UserObjectResources.Instance(DraggableHandleType.Start).GetColor(colourIndex);
                        Image objectImage = ChartIcons.Instance.Get(iconKeyParts[0], ObjectColor);
                        // The key text is cleared so that only the icon image shows in that cell.
                        objectRow[1] = null;

                        Guid managedWaypointId = (Guid)data;
                        dialog.GridAddRow(managedWaypointId.ToString(), (String[])objectRow);
                        if (objectImage != null)
                            dialog.GridSetCellImage(dialog.RowCount, 1, objectImage);

                        if (managedWaypointId == selectedWPId)
                        {
                            // RowCount is used rather than rowIndex, because rows dropped by the
                            // catch below would otherwise shift the selection.
                            newSelectedRowIndex = dialog.RowCount;
                        }
                    }
                    catch { }
                }
                dialog.SetRowSelected(newSelectedRowIndex, newSelectedRowIndex > 0, true);
            }
            // Converts the 1-based selection back to a zero-based scroll target, the same way as
            // the route and track libraries.
            dialog.EndAdd (newSelectedRowIndex==-1?-1:newSelectedRowIndex-1); 
        }

        private void DoShowTracksLibrary(object sender, MultiChangedEventArgs e) {

            SelectionHandler selectionHandler = SharedModuleManager.SelectionHandler;
            // The current voyage track becomes the selected track first, so PopulateTrackLibDialog
            // highlights it.
            selectionHandler.SelectedTrack = SharedModuleManager.VoyageHandler.CurrentTrackID;

            PopulateTrackLibDialog(_dialogTrackLibrary);
            GoSubDialog("_dialogTrackLibrary");
            UpdateTrackLibraryButtons();


            // After the dialog is opened, a selected row, if there is one, is also applied through
            // SelectTrackRow. This is how the highlighted row takes effect like a user selection.
            int selectedRowIndex = _dialogTrackLibrary.GridCurrentSelectedRowIndex;

            if( selectedRowIndex != -1 )
            {
                SelectTrackRow( selectedRowIndex );
            }
        }

        private void DoAddWaypointToEditedRoute(object sender, MultiChangedEventArgs e)
        {
            PopulateWaypointLibDialog(_dialogSelectWaypoint);
            _SelectWaypointMode = SelectWaypointModeEnum.AddToEditedRoute;
            GoSubDialog("_dialogSelectWaypoint");
        }

        private void DoRangeBearingMode(object sender, MultiChangedEventArgs e)
        {
            // Nothing happens when no RangeBearingIH is registered with InteractionHandler.
            RangeBearingIH IH = (RangeBearingIH)InteractionHandler.Get(typeof(RangeBearingIH));
            if (IH != null)
            {
                // "From Boat" makes the range pivot on the vessel, and "Point to Point" does not.
                // Any other value leaves Pivot as it was, but still enables the handler.
                switch (e.EventTemplate.DomainData)
                {
                    case "From Boat":
                        IH.Pivot = true;
                        break;
                    case "Point to Point":
                        IH.Pivot = false;
                        break;
                }
                IH.Enabled = true;

                // Save selected mode of range-bearing
                MultiButton btn = _ChartPane.ApplicationMenu.GetButton("DistancePanel", "btnRangeBearing");
                // The distance-panel button is given the same mode string, so the menu shows the
                // mode in use.
                MultiButton.SetValue(btn, e.EventTemplate.DomainData);

                //#428 this makes sure the cursor is set
                SharedModuleManager.UIModeHandler.SetPaneModeAndNotify();
            }
        }

        private void DoShowMARPADATA(object sender, MultiChangedEventArgs e)
        {
            // The flag is set before the panel change so the target data is shown once the panel
            // opens.
            SettingsDispatcher.ShowMarpaTargetData = true;
            GoSub("V125");
        }
        private void DoCancelMARPATarget(object sender, MultiChangedEventArgs e)
        {
            GoSub("V124");
        }
        private void DoAcquireMARPATarget(object sender, MultiChangedEventArgs e)
        {
            MultiButton btn = _pane.ApplicationMenu.GetButton("AcquireMARPATargetPanel", "btnTargetType");
            // The target type is reset to "Normal" each time acquisition starts. The step is
            // skipped when the panel has no such button.
            if(btn != null)  btn.SetValue("Normal");

            GoSub("V127");

            //#428 this is set to handle the case where this dialog is called
            //from anywhere. 
            //This also has to be set on return to ensure the cursor is correct.
            SharedModuleManager.UIModeHandler.SetPaneModeAndNotify();
        }
        
        private void DoHideMARPAData(object sender, MultiChangedEventArgs e)
        {
            SettingsDispatcher.ShowMarpaTargetData = false;
            // The details are hidden only when the active interaction handler is the radar target
            // data handler. The flag is cleared in every case.
            RadarTargetDataIH IH = ViewHandler.CurrentInteractionHandler as RadarTargetDataIH;
            if (IH != null) {
                IH.HideDetails();
            }
        }

        private void DoCancelAllTargets(object sender, MultiChangedEventArgs e)
        {
            SharedModuleManager.RadarTargetHandler.DeleteAllTargets();
        }

        private void ReturnFromDistance(object sender, MultiChangedEventArgs e)
        {
            Layer layerInteraction = Canvas.GetLayer("Interaction");
            // The first range-bearing shape on the interaction layer is removed before returning,
            // so the measurement is not left on the chart.
            IShape shape = layerInteraction.FindFirst(new Layer.TypeSearch(typeof(RangeBearingIH)));
            layerInteraction.Remove(shape);
            Return();
        }

        private void ReturnFromCreateWaypoint(object sender, MultiChangedEventArgs e)
        {
            // Clears the selection before leaving the create-waypoint panel.
            Deselect();
            Return();
        }

        private void SetRadarStatusButton() {
            RadarHandler radar = SharedModuleManager.RadarHandler;
            MultiButton btn = _pane.ApplicationMenu.GetButton("RadarSettingsPanel", "btnRadarOnOff");
            if (btn != null) {
                // The button value is the name of the current RadarStatusEnum member. The button
                // values must use the same spellings.
                btn.SetValue(Enum.GetName(typeof(RadarStatusEnum), radar.Status));
            }
        }

        /// <summary>
        /// Ensures that all radar settings panel controls are correctly set up.
        /// Called both when the panel comes to the foreground and when we come
        /// back to it.
        /// </summary>
        private void GoToRadarSettingsPanel() {
            // Makes the radar settings panel current, then syncs its status, MARPA, opacity and
            // adjust buttons with the current state.
            _pane.ApplicationMenu.SetCurrentPanel("RadarSettingsPanel");
            SetRadarStatusButton();
            InitMARPAButtons();
            InitRadarOpacityButton();
            InitRadarAdjustButton();
        }

        /// <summary>
        /// Returns to the radar settings panel. This is done from various other
        /// parts of the UI, notably the chart settings menu and the photo overlay
        /// menu.
        /// </summary>
        private void ReturnToRadarSettingsPanel(object sender, MultiChangedEventArgs e) {
            GoToRadarSettingsPanel();
        }

        private void DoPhotoOverlay(object sender, MultiChangedEventArgs e)
        {
            // State gives the new on or off value of the toggle. It is stored in
            // SettingsDispatcher and echoed to the overlay button, and then the scale is set to
            // itself.
            bool state = State(sender, e);
            SettingsDispatcher.PhotoOverlay  = state;
            Init("OverlaysPanel", "btnPhotoOverlay", state);

            // Force chart to redraw
            Canvas.MapScale = Canvas.MapScale;
        }

        private void DoSafeSoundings(object sender, MultiChangedEventArgs e)
        {
            SettingsDispatcher.SafeSoundings = State (sender, e);
        }

        private void DoChartText(object sender, MultiChangedEventArgs e)
        {
            SettingsDispatcher.ChartText = State (sender, e);
        }

        private void GoToRadarSettings(object sender, MultiChangedEventArgs e)
        {
            // Runs the same button setup as GoToRadarSettingsPanel, but reaches the panel through
            // GoSub instead of SetCurrentPanel.
            GoSub("V111");
            SetRadarStatusButton();
            InitMARPAButtons();
            InitRadarOpacityButton();
            InitRadarAdjustButton();
        }

        private void InitRadarOpacityButton()
        {
            int value = Canvas.Settings.RadarOpacity;
            MultiButton btn = _ChartPane.ApplicationMenu.GetButton("RadarSettingsPanel", "btnRadarOpacity");
            // The slider position and the extra caption both show the stored radar opacity value.
            btn.SliderValue = value;
            btn.AdditionalButtonText = value.ToString();
        }

        private void InitRadarAdjustButton()
        {
            // Radar is switched on.
            bool radarOverlayIsActive = IsRadarOverlayActive();
            MultiButton btn = PaneLocal.ApplicationMenu.GetButton("RadarSettingsPanel", "btnGoToAdjustRadarPanel");
            if (btn != null)
                btn.State = radarOverlayIsActive ? ButtonState.On : ButtonState.Inactive;
        }

        private void DoTidalFlowsCurrents(object sender, MultiChangedEventArgs e)
        {
            // Same pattern as DoPhotoOverlay: store the setting, update the button, then force a
            // redraw.
            bool state = State (sender, e);
            SettingsDispatcher.TidesCurrents = state;
            Init ("OverlaysPanel","btnTidalFlowCurrents", state);

            // Force chart to redraw
            Canvas.MapScale = Canvas.MapScale;
        }

        private void DoPortsMarinas(object sender, MultiChangedEventArgs e)
        {            
            bool state = State (sender, e);
            SettingsDispatcher.PortsMarinas = state;
            Init("OverlaysPanel", "btnPortsMarinas", state);

            // Force chart to redraw
            Canvas.MapScale = Canvas.MapScale;
        }

        private void DoRoadsPOI(object sender, MultiChangedEventArgs e)
        {            
           bool state = State (sender, e);
            SettingsDispatcher.RoadsPOI = state;
            Init ("OverlaysPanel","btnRoads", state);

            // Force chart to redraw
            Canvas.MapScale = Canvas.MapScale;
        }

        private void DoTideToday(object sender, MultiChangedEventArgs e)
        {
            // Resets the diagram to the current UTC time.
            TideSetDate(NSDateTime.Instance.UtcNow);
        }

        private void DoTideNextDay(object sender, MultiChangedEventArgs e)
        {
            // Moves one day from the diagram's current time. This and the previous-day and date
            // handlers need _TideDiagram, which is set by DoQueryChart and cleared by
            // ReturnTideDialog.
            TideSetDate(_TideDiagram.CurrentUtc.AddDays(+1));
        }

        private void DoTidePrevDay(object sender, MultiChangedEventArgs e)
        {
            TideSetDate(_TideDiagram.CurrentUtc.AddDays(-1));
        }

        private void DoTideSelectDate(object sender, MultiChangedEventArgs e)
        {
            _ChartPane.DoSelectDate(_TideDiagram);
        }

        private void DoSelectTideUtcOrLocal(object sender, MultiChangedEventArgs e)
        {
            // A true state means UTC output. The title is rebuilt and the UTC button is set to the
            // same state.
            bool state = State(sender, e);
            _dialogTides.DialogTitle = TideDialogTitle(_TideDiagram.StationName);
            _TideDiagram.OutputUtc = state;
            SetDialogButtonValue(_dialogTides, "MainPanel", "btnUtc", state);
        }

        private void ReturnTideDialog(object sender, MultiChangedEventArgs e)
        {
            // The reference is dropped before the dialog closes, so the tide handlers cannot act
            // on a diagram that is no longer shown.
            _TideDiagram = null;
            ReturnDialog();
        }

        private void TideSetDate(DateTime dt)
        {
            // The title is rebuilt from the station name after the date changes, and then the
            // diagram is redrawn.
            _TideDiagram.SetDate(dt);
            _dialogTides.DialogTitle = TideDialogTitle(_TideDiagram.StationName);
            _TideDiagram.Redraw();
        }

        private void DoShowPhotos(object sender, MultiChangedEventArgs e)
        {
            ShowPhotos();
        }

        private void ShowPhotos()
        {
            // Does nothing when there are no pictures, which includes when _Photos is null.
            if (_Photos != null && _Photos.Length > 0)
            {
                // The count prefix appears only when there is more than one picture: three
                // pictures give "3 Photos", one gives just "Photos".
                string preamble = _Photos.Length > 1 ? _Photos.Length.ToString() + " " : "";
                _dialogPictures.DialogTitle = preamble + LT.Get("Photos");
                PictureList photoList = new PictureList(_Photos);
                _dialogPictures.SetAppControl(photoList);
                GoSubDialog("_dialogPictures");
            }
        }

        private void ReturnObjectInfoDialog(object sender, MultiChangedEventArgs e)
        {
            // The browser is disposed first, and then _Photos is cleared so that later calls to
            // ShowPhotos cannot show this query's pictures.
            ReturnFromGenericDialog();
            _Photos = null;
        }

        //D323 7.1.8 Advanced AIS Screens
        private void ReturnAISDetailsDialog(object sender, MultiChangedEventArgs e) {
            ReturnFromGenericDialog();
        }

        //D323 7.1.8 Advanced AIS Screens
        private void ReturnAISListDialog(object sender, MultiChangedEventArgs e) {
            // The list dialogs get no new app control when they open, so a plain ReturnDialog is
            // used with nothing to dispose.
            ReturnDialog();
        }

        //D323 7.1.8 Advanced AIS Screens
        private void ReturnAISMessagesListDialog(object sender, MultiChangedEventArgs e) {
            ReturnDialog();
        }
        private void ReturnPhotosDialog(object sender, MultiChangedEventArgs e)
        {
            ReturnFromGenericDialog();
        }

        private void ReturnFromGenericDialog()
        {
            // The top dialog is looked up by its key and cast to NavGenericDialog. This must be
            // done before ReturnDialog, while the closing dialog is still on top.
            string dialogKey = _ChartPane.TopDialog.Key;
            NavGenericDialog dialog = (NavGenericDialog)_ChartPane.GetNavDialog(dialogKey);
            // Disposes the browser or picture list that was created when the dialog opened, so a
            // new one can be attached on the next opening.
            dialog.DisposeAppControl();
            ReturnDialog();
        }
    }
}
