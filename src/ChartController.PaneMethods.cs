/*
 * Drives the chart application's soft-key panels and dialogs, and the route and waypoint actions
 * started from them. Panel moves go through UIMediator.Push and Pop on _ChartPane, and dialogs
 * open and close on that same pane. UpdateButtonStates reads the shared route, voyage and
 * selection handlers to set button labels and states, and the route and reverse actions call it
 * again after a change. Finishing a route edit saves the shape through ViewHandler, then
 * AfterRouteSave selects the result and opens its details. Waypoint deletion takes two steps: a
 * prompt, then a response handler that reads the selection again. Dispose unhooks events and
 * releases every dialog this part created.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Torrimex.Obdatra.EventMediator;
using Torrimex.Obdatra.Common;
using Torrimex.Obdatra.SetupProperties;
using Torrimex.Obdatra.Applications.AbstractChart;
using Torrimex.Obdatra.Applications.Common;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.Geo.Chart;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.SharedLocalModules.AIS;
using Torrimex.Obdatra.SharedLocalModules.NavSettings;
using Torrimex.Obdatra.UI;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.UICanvas.InteractionHandlers;
using Torrimex.Obdatra.Common.UnitConversion;
using Torrimex.Obdatra.SharedUI;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Obdatra.Applications.Chart
{
	/// <summary>
	/// Main controller class for the chart application
	/// </summary>
	public sealed partial class ChartController : ControllerBase, IChartController
	{
        /// <summary>
        /// Builds one waypoint-library grid row for a user object. Its cells follow the column
        /// order of GetWaypointLibHeaderRow: show, icon, name, position, distance, bearing and
        /// duration.
        /// </summary>
        string[] RowFromUserObject(Guid id, Layer waypointLayer, GlobePoint vesselPos)
        {
       
            // Rhumb-line calculation, so the distance and course below follow a constant-bearing
            // path from the vessel to the object.
            IGlobeCalc globeCalc = GlobeCalc.Instance(Curve.Rhumb);

            UserObject uo = SharedModuleManager.UserObjectHandler.UserObject(id);
            GlobePoint position = uo.Position;
            String latitudeText = String.Format(NauticalFormatProvider.Instance, "{0:ns.Latitude}", position.LatDeg);
            String longitudeText = String.Format(NauticalFormatProvider.Instance, "{0:ns.Longitude}", position.LonDeg);

            // Latitude and longitude sit on separate lines of the same cell.
            String positionString = latitudeText + "\n" + longitudeText;

            String tdA = string.Empty;
            String tdB = string.Empty;
            if (SetupProperties.GlobalProperties.Instance.NavigationPhantomLoran)
            {
                // Each time difference gets five integer digits and one decimal, so 1234.56
                // becomes "01234.6".
                tdA = uo.TDPair.TDa.ToString("00000.0");
                tdB = uo.TDPair.TDb.ToString("00000.0");
                const string emptyTD = "00000.0";
                // Both values formatting as all zeros counts as no time-difference pair, and the
                // position cell then shows only latitude and longitude.
                if (tdA != emptyTD || tdB != emptyTD)
                {
                    string griText;
                    string format;
                    // The object's GRI is shown in brackets only when it differs from the global
                    // GRI index and is not -1. When it is left out, the three-placeholder format
                    // simply ignores the empty griText argument.
                    if (SetupProperties.GlobalProperties.Instance.NavigationGRIIndex != uo.GRI
                        && uo.GRI != -1)
                    {
                        griText = PhantomLoranCalc.GRI(uo.GRI).ToString();
                        format = "{0}\n{1} {2} [{3}]";
                    }
                    else
                    {
                        griText = string.Empty;
                        format = "{0}\n{1} {2}";
                    }
                    positionString = string.Format(format, positionString, tdA, tdB, griText);
                }
            }

			Distance dist   = globeCalc.Length(vesselPos, position);
			Angle    course = globeCalc.Course(vesselPos, position);
			// The course is passed through To360 before BearingString formats it.
			course.To360();
			
			// Travel time is the distance divided by the current cruising speed, which is the same
			// speed named in the Duration column header.
			Duration time   = dist / SharedModuleManager.NavSettingsHandler.CruisingSpeed;
			
			// The icon cell is ImageID, a dash, then ColorID, so ImageID 7 with ColorID 3 gives
			// "7-3". It is null when ColorID is 0 or ImageID is null.
			string[] row = new string[]{
										YesNo(uo.Display),
										(uo.ColorID != 0 && uo.ImageID != null
										? String.Concat(uo.ImageID, '-', uo.ColorID)
										: null),
										uo.Name,
										positionString,
										String.Format(NauticalFormatProvider.Instance, NauticalFormatProvider.DistFmt(dist.InMeters), dist.InMeters),
										String.Format(NauticalFormatProvider.Instance, BearingString(course)),
										time.ToShortString()
									};
			return row;
        }

		#region Pane methods
	
		

		/// <summary>
		/// Opens a subpage of an application view
		/// </summary>
		/// <param name="levels">-1 = to main panel, or the number of levels to go back: 1 = to previous, 2 = to before previous, 3 etc..</param>
		public void Return(int levels)
		{
			// Pops the chart pane's view stack by the given number of levels; the canvas is then
			// redrawn so the chart matches the restored view.
			UIMediator.Pop(_ChartPane,  levels);
			Canvas.Redraw();

		}

		
		/// <summary>
		/// opens the main Navigate application panel
		/// </summary>
		private void MainPanel()
		{
			// Switches the menu to the main panel, then sets its chart-view and show-boat buttons
			// from the current canvas settings.
			_ChartPane.ApplicationMenu.SetCurrentPanel("MainPanel");

			Init("btnChartView", Canvas.SettingsID);
			Init("btnShowBoat", CanvasSetting.ShowBoat);
		}

		/// <summary>
		/// Opens a subpage of an application view
		/// </summary>
		/// <param name="appViewID">appViewID</param>
		private void GoSub(string appViewID)
		{
			// Pushes the view with this ID onto the chart pane's stack; Return pops it again.
			UIMediator.Push(_ChartPane, appViewID);
		}

		// if no paramater go back 1 
		private void Return(Object sender, MultiChangedEventArgs e)
		{
			// Menu-event form of a one-level return.
			Return(1);
		}

		/// <summary>
		/// Returns to the main panel
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ReturnToMain(Object sender, MultiChangedEventArgs e)
		{
			Return(-1);
		}

		/// <summary>
		/// Parameterless shortcut for a one-level return, used after route and waypoint actions.
		/// </summary>
		private void Return()
		{
			Return(1);
		}

		public void ReturnAllDialogs()
		{
			// Closes every open dialog on the chart pane at once.
			_ChartPane.CloseAllDialogs();
		}

		private void GoSubDialog(string key)
		{
			_ChartPane.OpenDialog(key);
		}

		private void ReturnDialog()
		{
			// Tells CloseDialog whether the dialog being closed is the only one still open.
			bool lastDialog = (_ChartPane.OpenDialogCount == 1);
			_ChartPane.CloseDialog(lastDialog);
		}
		
		private bool IsDialogOnStack(string key)
		{
			// Asks the chart pane whether the dialog with this key is already on its dialog stack.
			return _ChartPane.IsDialogOnStack(key);
		}
		/// <summary>
		/// remove event listeners here, especially static SharedEventMediator and SharedDataMediator ones
		/// </summary>
		public void Disable()
		{
			// Event subscriptions are removed first so no mediator event reaches the controller
			// during teardown. Dialogs are then closed before the view stack returns to the main
			// panel, and the menu is left on the empty panel before base disposal.
			EventMediatorFacade.Unsubscribe(this);
			ReturnAllDialogs();
			Return(-1);
			_ChartPane.ApplicationMenu.SetCurrentPanel("EmptyPanel");
			base.Dispose();
		}
		#endregion

		/// <summary>
		/// Works out whether a route is being followed, whether it is a single point, whether it
		/// has neighbouring points and whether it is also the selected route, then enables or
		/// relabels buttons on the go-to, route and waypoint context panels.
		/// </summary>
		public void UpdateButtonStates()
		{
			RouteHandler rtHandler = SharedModuleManager.RouteHandler;
			VoyageHandler voyageHandler = SharedModuleManager.VoyageHandler;
            SelectionHandler selHandler = SharedModuleManager.SelectionHandler;
			SoftKeyMenu softKeyMenu = _ChartPane.ApplicationMenu;
			ButtonState state;
			bool anyRoute = false;
			bool isThisRoute = false;
			bool singlePointRoute = false;
			bool hasPreviousPoint = false;
            bool hasNextPoint = false;
            
            Route route = rtHandler.Route(voyageHandler.CurrentRouteID);
            if(route != null)
            {
				anyRoute = true;
                singlePointRoute = route.Count == 1;
                // RoutePointOffset returns Guid.Empty when no point exists at that offset, for
                // example -1 at the first point.
                hasNextPoint = voyageHandler.RoutePointOffset(1) != Guid.Empty;
                hasPreviousPoint = voyageHandler.RoutePointOffset(-1) != Guid.Empty;
                // True only when the route being followed is also the route selected on the chart.
                isThisRoute = route.ID == selHandler.SelectedRoute;
            }
            else
            {
                // With no active route and view "V1A" on the view stack, context A is reset and no
                // buttons are updated.
                if(ViewHandler.Find("V1A") != -1)
                {
                    ResetContextA(softKeyMenu);
                    return;
                }
            }
			
			state = BtnState(anyRoute && !singlePointRoute);
			softKeyMenu.GetButton("GoToActivePanel", "btnNextWaypoint").State = state;
			softKeyMenu.GetButton("GoToActivePanel", "btnPreviousWaypoint").State = state;
			
			state = BtnState(anyRoute);
			
			MultiButton mb = softKeyMenu.GetButton("GoToActivePanel", "btnCancelFollowRoute");
			// A one-point route is a plain go-to, so the cancel button is labelled for a waypoint
			// rather than for a route.
			mb.Text = LT.Get(singlePointRoute ? "Cancel|GoTo|Waypoint" : "Cancel|Follow|Route");
			mb.State = state;
			
			softKeyMenu.GetButton("GoToActivePanel", "btnResetXTE").State = state;
            softKeyMenu.GetButton("GoToActivePanel", "btnPreviousWaypoint").State = BtnState(hasPreviousPoint);
            softKeyMenu.GetButton("GoToActivePanel", "btnNextWaypoint").State = BtnState(hasNextPoint);
            
			softKeyMenu.GetButton("GoToActivePanel", "btnReverseRoute").State = BtnState(!singlePointRoute);
			
			// Deleting or hiding a route is allowed only when there is no active route, or when
			// the selected route is not the one being followed.
			bool notFollowing = !anyRoute || !isThisRoute;
			String btnLabel = notFollowing ? "Follow|Route" : "Cancel|Follow|Route";
			String panelStr = "ContextMenuCPanel";
			softKeyMenu.GetButton(panelStr, "btnFollowRoute").Text = LT.Get(btnLabel);
			
			softKeyMenu.GetButton(panelStr, "btnDeleteRoute").State = BtnState(notFollowing);
			softKeyMenu.GetButton(panelStr, "btnHideRoute").State = BtnState(notFollowing);
			
			
			// Stricter than notFollowing: it is also true when the selected route is active but
			// the voyage is on a different point, and removing the waypoint is allowed in that
			// case.
			bool notFollowingFromHere = !anyRoute || !isThisRoute || (voyageHandler.CurrentRoutePointID != selHandler.SelectedRoutePoint);
			panelStr = "ContextMenuBPanel";
			btnLabel = notFollowingFromHere ? "Follow|Route|From Here" : "Cancel|Follow|Route";
			softKeyMenu.GetButton(panelStr, "btnFollowRouteFromHere").Text = LT.Get(btnLabel);
			
			softKeyMenu.GetButton(panelStr, "btnRemoveWaypoint").State = BtnState(notFollowingFromHere);
		}

		protected override void Dispose( bool disposing )
		{
			// Managed teardown runs only on the disposing path; base.Dispose is still called in
			// both cases.
			if( disposing )
			{
				SharedModuleManager.AISHandler.AISUpdateEvent -= AISHandler_AISUpdateEvent;
				SharedModuleManager.AISHandler.AISUpdateSafetyMessageEvent -= AISHandler_AISUpdateSafetyMessageEvent;
				
				// Each dialog has its event handlers detached before Dispose, and its field is set
				// to null so a second Dispose skips it.
				if(_dialogRouteDetails != null)
				{
					_dialogRouteDetails.GridRowSelected -= _dialogRouteDetails_GridRowSelected;
					_dialogRouteDetails.TextboxContentChanged -= _dialogRouteDetails_TextboxContentChanged;
					_dialogRouteDetails.Dispose();
					_dialogRouteDetails = null;
				}
				
				if(_dialogSelectWaypoint != null)
				{
					_dialogSelectWaypoint.GridRowSelected -= _dialogSelectWaypoint_GridRowSelected;
					_dialogSelectWaypoint.Dispose();
					_dialogSelectWaypoint = null;
				}
	
				if(_dialogRouteLibrary != null)
				{
					_dialogRouteLibrary.GridRowSelected -= _dialogRouteLibrary_GridRowSelected;
					_dialogRouteLibrary.Dispose();
					_dialogRouteLibrary = null;
				}
				
				if(_dialogWaypointDetails != null)
				{
					_dialogWaypointDetails.PositionChanged -= _dialogWaypointDetails_PositionChanged;
					_dialogWaypointDetails.TDsChanged -= _dialogWaypointDetails_TDsChanged;
					_dialogWaypointDetails.Dispose();
					_dialogWaypointDetails = null;
				}
				
				if (_dialogWaypointLibrary != null)
				{
					_dialogWaypointLibrary.GridRowSelected -= _dialogWaypointLibrary_GridRowSelected;
					_dialogWaypointLibrary.Dispose();
					_dialogWaypointLibrary = null;
				}

				if (_dialogSelectRoute != null)
				{
					_dialogSelectRoute.GridRowSelected -= _dialogSelectRoute_GridRowSelected;
					_dialogSelectRoute.Dispose();
					_dialogSelectRoute = null;
				}
				
				if (_dialogTides != null)
				{
					_dialogTides.Dispose();
					_dialogTides = null;
				}
				
				if (_dialogAISDetails != null)
				{
					_dialogAISDetails.Dispose();
					_dialogAISDetails = null;
				}
				
				if (_dialogObjectInfo != null)
				{
					_dialogObjectInfo.Dispose();
					_dialogObjectInfo = null;
				}
				
				if (_dialogPictures != null)
				{
					_dialogPictures.Dispose();
					_dialogPictures = null;
				}
				
				if (_dialogPositionInput != null)
				{
					_dialogPositionInput.TDsChanged -= _dialogPositionInput_TDsChanged;
					_dialogPositionInput.PositionChanged -= _dialogPositionInput_PositionChanged;
					_dialogPositionInput.Dispose();
					_dialogPositionInput = null;
				}
				
				if (_dialogOtherOverlays != null)
				{
					_dialogOtherOverlays.Dispose();
					_dialogOtherOverlays = null;
				}
				
				if (_dialogTrackLibrary != null)
				{
					_dialogTrackLibrary.GridRowSelected -= _dialogTrackLibrary_GridRowSelected;
					_dialogTrackLibrary.Dispose();
					_dialogTrackLibrary = null;
				}
				
				if(_dialogAISList != null)
				{
					_dialogAISList.GridRowSelected -= new GridRowClickedEventHandler(_dialogAISList_GridRowSelected);
					_dialogAISList.Dispose();
					_dialogAISList = null;
				}
				
				if(_dialogAISMessagesList != null)
				{
					_dialogAISMessagesList.GridRowSelected -= new GridRowClickedEventHandler(_dialogAISMessagesList_GridRowSelected);
					_dialogAISMessagesList.Dispose();
					_dialogAISMessagesList = null;
				}
				
				if (_TideDiagram != null)
				{
					_TideDiagram.Dispose();
					_TideDiagram = null;
				}
				
				if (_Photos != null)
				{
					// Each photo bitmap is disposed on its own, and null entries in the collection
					// are skipped.
					foreach (System.Drawing.Bitmap b in _Photos)
					{
						if (b != null)
						{
							b.Dispose();
						}
					}
					_Photos = null;
				}
				
				// Pane references are cleared after the dialogs so nothing above still needs them.
				_ChartPane = null;
				_AppLocal = null;

				DisposeAdjustRadarVariables();
			}
			base.Dispose( disposing );
		}

		private void _PaneLocal_DateSelected(object sender, DateSelectedEventArgs e)
		{
			// Passes the date picked in the pane's date selector on to the tide view.
			TideSetDate(e.NewDate);
		}

		public override void SetUpApplicationMenu(MenuController menuController)
		{
			// The menu has to be assigned before MainPanel runs, because MainPanel sets the
			// current panel and buttons on _ChartPane.ApplicationMenu.
			_ChartPane.ApplicationMenu = menuController.GetMenu(ApplicationMenu.Chart, GetApplicationMenuDelegates());
			UIMediator.DisplayTop(_ChartPane);
			MainPanel();
			SetInitAdjustRadarValue();
			// The menu's availability is copied from the pane's own Available flag.
			_pane.ApplicationMenu.Available = _pane.Available;
		}

		private string GenerateRouteName()
		{
			// Route and waypoint names both come from RouteHandler.GenerateName; only the prefix
			// key passed in differs.
			return GenerateName("_PrefixRoute");
		}

		private string GenerateWaypointName()
		{
			
			return GenerateName("_PrefixWaypoint");
			
		}

		private String GenerateName(string prefix)
		{
			return SharedModuleManager.RouteHandler.GenerateName(prefix);
		}

        private void ReturnDialog(object sender, MultiChangedEventArgs e)
        {
            // Menu-event form of ReturnDialog.
            ReturnDialog();
        }

		private void Deselect()
		{
			// Clears the shared selection, which several actions below do before leaving a view.
			SharedModuleManager.SelectionHandler.Deselect();
		}

		
		private ButtonState BtnState(bool b)
		{
			// Maps true to Enabled and false to Disabled for the soft-key buttons.
			return b ? ButtonState.Enabled : ButtonState.Disabled;
		}

		#region delegates
		private void DummyDelegate0(Object sender, MultiChangedEventArgs e)
		{
			// Shows the text of the menu event's template in a message box.
			MessageBox.Show(e.EventTemplate.Text);
		}

		private String CruisingSpeedStr()
		{
			// Formats the cruising speed from metres per second; the result is appended to the
			// Duration headers.
			return string.Format(NauticalFormatProvider.Instance, "{0:ns.Speed.+u[0]}",
				SharedModuleManager.NavSettingsHandler.CruisingSpeed.InMetersPerSecond);
		}

		private String[] GetWaypointLibHeaderRow()
		{
			// With phantom Loran navigation on, the position header gains a second line with the
			// global GRI, matching the time-difference lines that RowFromUserObject adds to each
			// position cell.
			if (Torrimex.Obdatra.SetupProperties.GlobalProperties.Instance.NavigationPhantomLoran)
			{
				string phantomLoranStringNavLegs = Environment.NewLine + LT.Get("GRI") + ": " + PhantomLoranCalc.GRI(SetupProperties.GlobalProperties.Instance.NavigationGRIIndex);
				return new string[] {
					LT.Get("Show"),
					LT.Get("Icon"),
					LT.Get("Name"),
					LT.Get("Position") + phantomLoranStringNavLegs,
					LT.Get("Distance"),
					LT.Get("Bearing"),
					LT.Get("Duration @") + CruisingSpeedStr()
				};
			}
			else
			{
				return new string[] {
					LT.Get("Show"),
					LT.Get("Icon"),
					LT.Get("Name"),
					LT.Get("Position"),
					LT.Get("Distance"),
					LT.Get("Bearing"),
					LT.Get("Duration @") + CruisingSpeedStr()
				};
			}
		}

		private String[] GetRouteLibHeaderRow()
		{
			// Column headers for the route library grid, five columns with duration at cruising
			// speed last.
			return new string[] {
				LT.Get("Show"),
				LT.Get("Name"),
				LT.Get("No. of WP"),
				LT.Get("Length"),
				LT.Get("Duration @") + CruisingSpeedStr()
				};
		}
		private String[] GetTrackLibHeaderRow()
		{
			// Column headers for the track library grid.
			return new string[] {
				LT.Get("Show"),
				LT.Get("Track Date/Name"),
				LT.Get("Distance"),
				LT.Get("No. of Track Marks"),
				LT.Get("Arrows")
				};
		}
		#endregion

		private void _dialogAISList_GridRowSelected(object sender, GridRowSelectedEventArgs e)
		{
			// Locking on the sender serialises selection events coming from the same grid. Only a
			// selected row changes the AIS source key; a deselection leaves the previous key in
			// place.
			lock (sender)
			{
				if (e.Selected)
				{
					SharedModuleManager.AISHandler.SelectedAISSourceKey = e.SelectedRowCode;
				}
			}
		}


		
		private void _dialogAISMessagesList_GridRowSelected(object sender, GridRowSelectedEventArgs e)
		{
			// Same pattern as the AIS list, but it sets the selected AIS message key.
			lock (sender)
			{
				if (e.Selected)
				{
					SharedModuleManager.AISHandler.SelectedAISMsgKey = e.SelectedRowCode;
				}
			}
		}



		private void DoReverseEditable(object sender, MultiChangedEventArgs e)
		{
			// Reverses the route currently being edited; if that fails, view "V126" is pushed.
			bool reversed = SharedModuleManager.RouteHandler.ReverseRoute(SharedModuleManager.SelectionHandler.Edited);
			if (!reversed)
			{
				GoSub("V126");
			}
		}

		private void DoReverseActive(object sender, MultiChangedEventArgs e)
		{
			// Reverses the route being followed. On success the buttons are refreshed, because
			// point order and neighbours have changed.
			bool reversed = SharedModuleManager.RouteHandler.ReverseRoute(SharedModuleManager.VoyageHandler.CurrentRouteID);
			if (reversed)
			{
				UpdateButtonStates();
			}
			else
			{
				GoSub("V126");
			}
		}
		
		private void DoResetXTE(object sender, MultiChangedEventArgs e)
		{
			// Asks the voyage handler to reset the cross-track error.
			SharedModuleManager.VoyageHandler.ResetXTE();
		}

		private void DoFinishCreateRoute(Object sender, MultiChangedEventArgs e)
		{
			Layer editRouteLayer = Canvas.GetLayer("EditRoute");
			// The first route shape on the "EditRoute" layer is taken as the route being created.
			RouteShape rs = (RouteShape)editRouteLayer.FindFirst(new RouteShapeSearch());
			if (rs.Count == 0) rs.SetChanged(); // handle just 1 waypoint routes own case
			
			SharedLocalModules.RouteSaveInfo info = ViewHandler.FinishEditRoute(rs);
			
			// The create view is popped before AfterRouteSave, so the details it opens appear over
			// the previous view.
			Return();

			AfterRouteSave(info);
		}

		private void DoFinishEditRoute(Object sender, MultiChangedEventArgs e)
		{
			Layer editRouteLayer = Canvas.GetLayer("EditRoute");
			RouteShape rs = (RouteShape)editRouteLayer.FindFirst(new RouteShapeSearch());
			// handle 'save as' route in waypoint details without ever visiting edit route mode and selecting other but awaypoints mode first
			// as in select waypoint on chart -> details -> save as route

			Return();

			// If the pop lands back in view "V107", editing continues: the edit-mode radio buttons
			// are synced from the route edit handler, and snapping from the menu button, where
			// child index 0 means snap on.
			if(ViewHandler.CurrentView.Name == "V107")
			{
				RouteEditIH rih = (RouteEditIH)InteractionHandler.Get(typeof(RouteEditIH));
				InitRadioButtons("WaypointEditMode", ChartUIMediator.ToWaypointEditMode(rih.Mode));
				MultiButton b = _ChartPane.ApplicationMenu.GetButton("EditRoutePanel", "btnSnapWaypoints");
				bool snap = (b.CurrentSelectedChildIndex == 0);
				SetSnap(snap);
			}
			else
			{
				Deselect();
                SharedLocalModules.RouteSaveInfo info = null;
                // The route is saved only when a route shape was found; otherwise AfterRouteSave
                // gets null and does nothing.
                if(rs != null)
                {
				    info = ViewHandler.FinishEditRoute(rs);
                }

				AfterRouteSave(info);
			}
		}
		
		private void SetSnap(bool snap)
		{
			// Keeps the snap buttons on both the create and edit panels and the route edit
			// handler's Snap flag in agreement.
			RouteEditIH rih = (RouteEditIH)InteractionHandler.Get(typeof(RouteEditIH));
			Init("CreateRoutePanel", "btnSnapWaypoints", snap);
			Init("EditRoutePanel", "btnSnapWaypoints", snap);
			rih.Snap = snap;
		}

		private void AfterRouteSave(SharedLocalModules.RouteSaveInfo info)
		{
			// Nothing happens when there is no save info or the saved ID is Guid.Empty.
			if (info == null) return;
			
			if (info.ID == Guid.Empty)
				return;

			switch(info.RouteType)
			{
				case RouteType.Waypoint:
					// A saved one-point route is treated as a waypoint. It is selected as a
					// waypoint and its user objects are reloaded before the details dialog reads
					// it.
					SharedModuleManager.SelectionHandler.Select(Guid.Empty, Guid.Empty, info.ID, true);
					SharedModuleManager.UserObjectHandler.RetrieveUserObjects(info.ID, true);
					SharedLocalModules.UserObject uo = SharedModuleManager.UserObjectHandler.UserObject(info.ID);
					ShowWaypointDetails(uo);
					break;

				case RouteType.Passage:
					// A passage is selected as a route, then its route details are shown.
					SharedModuleManager.SelectionHandler.Select(info.ID, Guid.Empty, Guid.Empty, true);
					SharedLocalModules.Route route = SharedModuleManager.RouteHandler.Route(info.ID);
					ShowRouteDetails(route);
					break;
			}
		}



		private void DoSnapWaypoints(Object sender, MultiChangedEventArgs e)
		{
			// Reads the toggle state from the menu event and applies it everywhere through
			// SetSnap.
			bool snap = State(sender, e);
			SetSnap(snap);
		}

		private void DoWaypointEditMode(object sender, MultiChangedEventArgs e)
		{
			// The chosen mode is written back to the radio group, so only that option shows as
			// chosen. It is then converted for the route edit handler, which may be absent.
			WaypointEditMode editMode = (WaypointEditMode)StateRadioButtons(sender, e, typeof(WaypointEditMode));
			InitRadioButtons("WaypointEditMode", editMode);

			RouteEditIH rih = (RouteEditIH)InteractionHandler.Get(typeof(RouteEditIH));
			if (rih != null)
			{
				rih.Mode = ChartUIMediator.ToPolylineEditMode(editMode);
			}
		}

		private void ReturnFromContextD(object sender, MultiChangedEventArgs e)
		{
			// Clears the info layer and resets the marker position to GlobePoint.Zero before
			// leaving the view, then redraws so the marker disappears.
			Canvas.GetLayer("Info").Clear();
			
			SharedModuleManager.SelectionHandler.MarkerPosition = GlobePoint.Zero;
			Return();
			Canvas.Redraw();
		}

		private void ReturnFromContextE(object sender, MultiChangedEventArgs e)
		{
			// Clears the selected AIS source before leaving, so the target no longer shows as
			// selected after the redraw.
			SharedModuleManager.AISHandler.SelectedAISSourceKey = string.Empty;
			Return();
			Canvas.Redraw();
		}

		private void PromptDeleteWaypoint(Object sender, MultiChangedEventArgs e)
		{
			Guid removeGuid = SharedModuleManager.SelectionHandler.SelectedWaypoint;
			
			UserObjectHandler uoHandler = SharedModuleManager.UserObjectHandler;
			
			SharedLocalModules.UserObject uo = uoHandler.UserObject(removeGuid);
			if (uo != null)
			{
	
				// Counts how many routes use the waypoint. An unreferenced waypoint marked
				// AutoDelete is deleted at once, without a prompt.
				int count = SharedModuleManager.RouteHandler.CountWaypointReferences(removeGuid);
				
				if (count == 0 && uo.AutoDelete)
				{
					uoHandler.Delete(removeGuid);
					Deselect();
					return;
				}
				
				string prompt = string.Format(LT.Get("_deleteWptPrompt"), uo.Name);
				
				// The prompt gets a suffix by count. For example, 3 gives "Referenced" plus
				// "N_Times" formatted with 3.
				switch(count)
				{
					case 0:
						prompt += LT.Get("Unreferenced");
						break;
					case 1:
						prompt += LT.Get("Referenced") + LT.Get("Once");
						break;
					default:
						prompt += string.Format(LT.Get("Referenced") + LT.Get("N_Times"), count);
						break;
				}
				
				// Pipe characters in the translated text become line breaks in the message box.
				prompt = prompt.Replace('|','\n');				
				
				// The answer is handled by DeleteWaypointResponse, which reads the selected
				// waypoint again at that time.
				_ChartPane.ShowMessage(prompt, LT.Get("Delete Waypoint"), LT.Get("Ok"), LT.Get("Cancel"), DeleteWaypointResponse);
			}
		}

		private void DeleteWaypointResponse(object sender, NavMessageResponseEventArgs args)
		{
			if (args.Confirmed)
			{
				Guid removeGuid = SharedModuleManager.SelectionHandler.SelectedWaypoint;
				
				if (removeGuid != Guid.Empty)
				{
					UserObjectHandler uoHandler =  SharedModuleManager.UserObjectHandler;
						
					SharedLocalModules.UserObject uo = uoHandler.UserObject(removeGuid);
					if (uo != null)
					{
						// Deleting an object whose name starts with this prefix also turns off the
						// voyage handler's PositionGenerator.
						if (uo.Name.StartsWith("?3/"))
						{
							SharedModuleManager.VoyageHandler.PositionGenerator = false;
						}
													
						uoHandler.Delete(removeGuid);
					}
				}
					
				// The selection is cleared after any confirmed delete, even when no waypoint was
				// found.
				Deselect();
				
				// In view "V1A" a confirmed delete also pops one level.
				if( ViewHandler.CurrentView.Name == "V1A"  )
				{
					Return(1);
				}
			}
		}
		private void DoGoToWaypoint(Object sender, MultiChangedEventArgs e)
		{
			SoftKeyMenu softKeyMenu = _ChartPane.ApplicationMenu;
			VoyageHandler voyageHandler = SharedModuleManager.VoyageHandler;
			UserObjectHandler uoHandler = SharedModuleManager.UserObjectHandler;
			RouteHandler rtHandler = SharedModuleManager.RouteHandler;
			SelectionHandler selHandler = SharedModuleManager.SelectionHandler;

			// With no route point selected, the voyage goes straight to the selected waypoint's
			// position, if that waypoint exists.
			Guid selectedRoutePointID = selHandler.SelectedRoutePoint;
			if (selectedRoutePointID == Guid.Empty)
			{
                Guid wpID = selHandler.SelectedWaypoint;
                SharedLocalModules.UserObject uo = uoHandler.UserObject(wpID);
                if (uo != null)
                {
                    voyageHandler.GoToPosition(uo.Position);
                }
			}
			else
			{
                // Choosing the point that is already the current target cancels the voyage, so the
                // same button both starts and stops navigation.
                bool resendingExistingRoute = selectedRoutePointID == voyageHandler.CurrentRoutePointID;

                if (resendingExistingRoute)
                {
                    voyageHandler.AbortVoyage();
                    ResetContextA(softKeyMenu);
                }
                else
                {
                    SharedLocalModules.Route rte = rtHandler.Route(selHandler.SelectedRoute);
                    // The route is shown on the chart before following starts from the selected
                    // point. If following fails, view "V126" is pushed and the method returns
                    // early.
                    FindRouteOnChart(rte);
                    
                    if (!voyageHandler.FollowRoute(selHandler.SelectedRoute, selHandler.SelectedRoutePoint))
                    {
                        Deselect();
                        Return();
                        GoSub("V126");
                        return;
                    }
                }
			}
			// Both the go-to and the cancel paths end by clearing the selection and popping one
			// level.
			Deselect();
			Return();
		}
	}
}
