/*
 * Handles the radar overlay and opacity controls, builds and registers the chart's dialogs, reacts
 * to edits made in those dialogs, and moves between menu panels. The radar opacity slider runs in
 * a fixed order: open saves the current opacity in _OldRadarOpacity, change previews it live on
 * the PPI layer, and OK, Cancel or Close decides what is written back to the settings.
 * SetUpDialogs creates each dialog field, gets its menu from the MenuController, hooks its events
 * and registers it with _ChartPane. The edit handlers are wired there, so they only fire after it
 * has run. Most edits are passed to the SharedModuleManager handlers, and route edits are skipped
 * while another editor holds the selected route.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Torrimex.Obdatra.Applications.AbstractChart;
using Torrimex.Obdatra.Applications.Common;
using Torrimex.Toolkit.LanguageTranslation;
using Torrimex.Toolkit.Quantities;
using Torrimex.Toolkit.Configuration;
using Torrimex.Toolkit.ObdatraSetup;
using Torrimex.Toolkit.PhantomLoranCalc;
using Torrimex.Toolkit.SettingsLoader;
using Torrimex.Toolkit.Traceability;
using Torrimex.Toolkit.Unittypes;
using Torrimex.Obdatra.EventMediatorInterface;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.SharedLocalModules.AIS;
using Torrimex.Obdatra.SetupProperties;
using Torrimex.Obdatra.SharedUI;
using Torrimex.Obdatra.UI;
using Torrimex.Toolkit.Utilities;
using Torrimex.Obdatra.UDPChannelDataListener;
using Torrimex.Obdatra.ServerStatusTracking;
using Torrimex.Toolkit.AbstractNavClasses;
using Torrimex.Obdatra.TrackUI;
using Torrimex.Obdatra.ExceptionHandling;

namespace Torrimex.Obdatra.Applications.Chart
{
	public sealed partial class ChartController : ControllerBase, IChartController
	{
		/// <summary>
		/// Stores the new toggle state in the settings first, then checks whether the overlay can
		/// be shown given the radar handler's current status.
		/// </summary>
		private void DoRadarOverlay(object sender, MultiChangedEventArgs e)
		{
			bool NewRadarSettingState = State(sender, e);
			SettingsDispatcher.RadarOverlay = NewRadarSettingState;

			RadarStatusEnum Status = SharedModuleManager.RadarHandler.Status;

			CheckRadarOverlayAvailability(NewRadarSettingState, Status);
		}

		/// <summary>
		/// Looks up the opacity slider button by panel key and button key. The open handler uses it
		/// to set the slider's starting position.
		/// </summary>
		private MultiButton GetRadarOpacityButton()
		{
			return _ChartPane.ApplicationMenu.GetButton("RadarSettingsPanel", "btnRadarOpacity");
		}

		/// <summary>
		/// Saves the slider value as the opacity setting. The cast to int drops any fractional
		/// part.
		/// </summary>
		private void DoRadarOpacityOK(System.Object sender, MultiChangedEventArgs e)
		{
			SettingsDispatcher.RadarOpacity = (int)e.EventTemplate.SliderValue;
		}

		/// <summary>
		/// Ends the slider session, then puts back the opacity that DoRadarOpacityOpen saved. This
		/// undoes any live preview written to the settings.
		/// </summary>
		private void DoRadarOpacityCancel( System.Object sender, EventArgs e)
		{
			CancelSlider();
			SettingsDispatcher.RadarOpacity = _OldRadarOpacity;
		}

		/// <summary>
		/// StartSlider runs before the current value is read. The value is saved in
		/// _OldRadarOpacity so that Cancel can restore it.
		/// </summary>
		private void DoRadarOpacityOpen(object sender, EventArgs e)
		{
			StartSlider();
			int value = Canvas.Settings.RadarOpacity;
			MultiButton buttonRadarOpacity = GetRadarOpacityButton();
			// The chained assignment sets the slider position and the saved value to the same
			// number in one step.
			buttonRadarOpacity.SliderValue = _OldRadarOpacity = value;
		}

		/// <summary>
		/// While the slider is active, writes each new value straight to the PPI layer's alpha as a
		/// preview. The setting is not saved until OK or Close runs.
		/// </summary>
		private void DoRadarOpacityChanged(System.Object sender, ValueChangedEventArgs e)
		{
			if (SliderStillActive(e))
				Canvas.PPI.Alpha = (byte)e.NewValue;
		}

		/// <summary>
		/// Does nothing unless the sender is a MultiButton. Otherwise it saves the previewed PPI
		/// alpha as the opacity setting and goes back to the radar settings panel.
		/// </summary>
		private void DoRadarOpacityClose(System.Object sender, EventArgs e)
		{
			MultiButton button = sender as MultiButton;

			if (button == null)
				return;

			SettingsDispatcher.RadarOpacity = Canvas.PPI.Alpha;
			GoToRadarSettingsPanel();
		}

		/// <summary>
		/// Each dialog follows the same pattern: construct it with its key, set translated titles,
		/// get its menu for that dialog's ApplicationDialogMenu entry and key, hook its events,
		/// then register it with _ChartPane. The handlers in this class read the dialog fields
		/// assigned here.
		/// </summary>
		public override void SetUpDialogs(Torrimex.Obdatra.UI.MenuController menuController)
		{
			// _dialogPositionInput
			_dialogPositionInput = new NavPositionInputDialog("_dialogPositionInput");
			// The position and TD events are both wired so that, with Phantom Loran enabled, an
			// edit to either field recalculates the other.
			_dialogPositionInput.TDsChanged += new TDsChangedEventHandler(_dialogPositionInput_TDsChanged);
			_dialogPositionInput.PositionChanged += new PositionChangedEventHandler(_dialogPositionInput_PositionChanged);
			_dialogPositionInput.DialogTitle = LT.Get("Go To");
			// Puts the two translated labels on separate lines, one for each coordinate.
			_dialogPositionInput.PositionTitle = LT.Get("Latitude:") + Environment.NewLine +  LT.Get("Longitude:");
			_dialogPositionInput.DialogMenu = menuController.GetMenu(ApplicationDialogMenu.DialogPositionInput, GetPositionInputDelegates(), _dialogPositionInput.Key);
			_ChartPane.RegisterDialog(_dialogPositionInput);

			// _dialogTides
			_dialogTides = new NavGenericDialog("_dialogTides");
			_dialogTides.DialogMenu = menuController.GetMenu(ApplicationDialogMenu.dlgApplicationDialogTideInfo, GetTideInfoMenuDelegates(), _dialogTides.Key);
			_ChartPane.RegisterDialog(_dialogTides);

			// _dialogAISDetails
			_dialogAISDetails = new NavGenericDialog("_dialogAISDetails");
			_dialogAISDetails.DialogTitle = LT.Get("Details");
			_dialogAISDetails.DialogMenu = menuController.GetMenu(ApplicationDialogMenu.dlgApplicationDialogAISDetails, GetAISDetailsMenuDelegates(), _dialogAISDetails.Key);
			_ChartPane.RegisterDialog(_dialogAISDetails);

            // _dialogAISMsgDetails
            _dialogAISMsgDetails = new NavGenericDialog("_dialogAISMsgDetails");
            _dialogAISMsgDetails.DialogTitle = LT.Get("Details");
            _dialogAISMsgDetails.DialogMenu = menuController.GetMenu(ApplicationDialogMenu.dlgApplicationDialogAISMsgDetails, GetAISMsgDetailsMenuDelegates(), _dialogAISMsgDetails.Key);
            _ChartPane.RegisterDialog(_dialogAISMsgDetails);

			// _dialogObjectInfo
			_dialogObjectInfo = new NavGenericDialog("_dialogObjectInfo");
			_dialogObjectInfo.DialogTitle = LT.Get("Chart Object Details");
			_dialogObjectInfo.DialogMenu = menuController.GetMenu(ApplicationDialogMenu.dlgApplicationDialogObjectInfo, GetObjectInfoMenuDelegates(), _dialogObjectInfo.Key);
			_ChartPane.RegisterDialog(_dialogObjectInfo);

			// _dialogPictures
			_dialogPictures = new NavGenericDialog("_dialogPictures");
			_dialogPictures.DialogTitle = LT.Get("Photos");
			_dialogPictures.DialogMenu = menuController.GetMenu(ApplicationDialogMenu.dlgApplicationDialogPhotos, GetReturnPhotosDelegates(), _dialogPictures.Key);
			_ChartPane.RegisterDialog(_dialogPictures);

			//_dialogRouteDetails
			_dialogRouteDetails = new NavRouteDetailsDialog("_dialogRouteDetails");
			_dialogRouteDetails.DialogTitle = LT.Get("Route Details");
			_dialogRouteDetails.GridTextBoxTitle = LT.Get("Route Name: ");
			_dialogRouteDetails.DataLabel1Title = LT.Get("Length of Route: ");
			// Seven column fractions that add up to 1.0: six columns at 0.125 and one at 0.25.
			// There is one entry for each of the 7 columns passed to GridInitialise.
			float[] routeDetailsColWidths = {0.125f, 0.125f, 0.25f, 0.125f, 0.125f, 0.125f, 0.125f};
			_dialogRouteDetails.GridInitialise(7, 45, routeDetailsColWidths);
			_dialogRouteDetails.GridMultiSelect = false; // No multi-select
			_dialogRouteDetails.DialogMenu = menuController.GetMenu(ApplicationDialogMenu.dlgApplicationDialogRouteDetails, GetRouteDetailsMenuDelegates(), _dialogRouteDetails.Key);

			// The header row holds seven empty strings, one per grid column.
			string[] row = new String[7] {string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty};
			_dialogRouteDetails.GridAddHeaderRow("row0", row);
			_dialogRouteDetails.GridRowSelected += new GridRowClickedEventHandler(_dialogRouteDetails_GridRowSelected);
			_dialogRouteDetails.TextboxContentChanged += new NavTextboxContentChangedEventHandler(_dialogRouteDetails_TextboxContentChanged);
			// Sets the route detail buttons to their starting state before the dialog is
			// registered.
			UpdateRouteDetailsButtons();
			_ChartPane.RegisterDialog(_dialogRouteDetails);

			//_dialogSelectWaypoint
			_dialogSelectWaypoint = new NavScrollingGridDialog("_dialogSelectWaypoint");
			_dialogSelectWaypoint.DialogTitle = LT.Get("Select Waypoint");
			// The waypoint selection grid uses the same columns and header row as the waypoint
			// library dialog further down.
			_dialogSelectWaypoint.GridInitialise(7, 45, WaypointLibraryColumns);
			_dialogSelectWaypoint.GridAddHeaderRow("row0", GetWaypointLibHeaderRow());
			_dialogSelectWaypoint.DialogMenu = menuController.GetMenu(ApplicationDialogMenu.dlgApplicationDialogSelectWaypoint, GetSelectWaypointMenuDelegates(), _dialogSelectWaypoint.Key);
			_dialogSelectWaypoint.GridRowSelected += new GridRowClickedEventHandler(_dialogSelectWaypoint_GridRowSelected);
			_ChartPane.RegisterDialog(_dialogSelectWaypoint);

			//_dialogSelectRoute
			_dialogSelectRoute = new NavScrollingGridDialog("_dialogSelectRoute");
			_dialogSelectRoute.DialogTitle = LT.Get("Select Route");
			// The route selection grid uses the same columns and header row as the route library
			// dialog.
			_dialogSelectRoute.GridInitialise(5, 45, RouteLibraryColumns);
			_dialogSelectRoute.GridAddHeaderRow("row0", GetRouteLibHeaderRow());
			_dialogSelectRoute.DialogMenu = menuController.GetMenu(ApplicationDialogMenu.dlgApplicationDialogSelectRoute, GetSelectRouteMenuDelegates(), _dialogSelectRoute.Key);
			_dialogSelectRoute.GridRowSelected += new GridRowClickedEventHandler(_dialogSelectRoute_GridRowSelected);
			_ChartPane.RegisterDialog(_dialogSelectRoute);

			//_dialogOtherOverlays
			_dialogOtherOverlays = new NavScrollingGridDialog("_dialogOtherOverlays");
			_dialogOtherOverlays.DialogTitle = LT.Get("More Overlays");
			// This grid has two columns, no column widths and no header row, unlike the other grid
			// dialogs.
			_dialogOtherOverlays.GridInitialise(2, 45);
			_dialogOtherOverlays.DialogMenu = menuController.GetMenu(ApplicationDialogMenu.dlgApplicationDialogChartOverlays, GetChartOverlaysMenuDelegates(), _dialogOtherOverlays.Key);
			_dialogOtherOverlays.GridRowSelected += new GridRowClickedEventHandler(_dialogOtherOverlays_GridRowSelected);
			_ChartPane.RegisterDialog(_dialogOtherOverlays);

			//_dialogRouteLibrary
			_dialogRouteLibrary = new NavScrollingGridDialog("_dialogRouteLibrary");
			_dialogRouteLibrary.DialogTitle = LT.Get("Route Library");
			_dialogRouteLibrary.GridInitialise(5, 45, RouteLibraryColumns);
			_dialogRouteLibrary.GridAddHeaderRow("row0", GetRouteLibHeaderRow());
			_dialogRouteLibrary.DialogMenu = menuController.GetMenu(ApplicationDialogMenu.dlgApplicationDialogRouteLibrary, GetRouteLibraryMenuDelegates(), _dialogRouteLibrary.Key);
			_dialogRouteLibrary.GridRowSelected += new GridRowClickedEventHandler(_dialogRouteLibrary_GridRowSelected);
			_ChartPane.RegisterDialog(_dialogRouteLibrary);

			//_dialogTrackLibrary
			_dialogTrackLibrary = new NavScrollingGridDialog("_dialogTrackLibrary");
			_dialogTrackLibrary.DialogTitle = LT.Get("Track Library");
			_dialogTrackLibrary.GridInitialise(5, 45, TrackLibraryColumns);
			_dialogTrackLibrary.GridAddHeaderRow("row0", GetTrackLibHeaderRow());
			_dialogTrackLibrary.DialogMenu = menuController.GetMenu(ApplicationDialogMenu.dlgApplicationDialogTrackLibrary, GetTrackLibraryMenuDelegates(), _dialogTrackLibrary.Key);
			_dialogTrackLibrary.GridRowSelected += new GridRowClickedEventHandler(_dialogTrackLibrary_GridRowSelected);
			_ChartPane.RegisterDialog(_dialogTrackLibrary);

			//_dialogAISList
			_dialogAISList = new AISSourcesScrollingGridDialog();
			_dialogAISList.DialogMenu = menuController.GetMenu(ApplicationDialogMenu.DialogAISList, GetAISListMenuDelegates(), _dialogAISList.Key);
			_dialogAISList.GridRowSelected += new GridRowClickedEventHandler(_dialogAISList_GridRowSelected);
			_ChartPane.RegisterDialog(_dialogAISList);

            //_dialogAISMessagesList
            _dialogAISMessagesList = new AISSafeMessagesScrollingGridDialog();
            _dialogAISMessagesList.DialogMenu = menuController.GetMenu(ApplicationDialogMenu.DialogAISMessagesList, GetAISMessagesListMenuDelegates(), _dialogAISMessagesList.Key);
            _dialogAISMessagesList.GridRowSelected += new GridRowClickedEventHandler(_dialogAISMessagesList_GridRowSelected);
            _ChartPane.RegisterDialog(_dialogAISMessagesList);

			//_dialogWaypointDetails
			_dialogWaypointDetails = new NavWaypointDetailsDialog("_dialogWaypointDetails");
			_dialogWaypointDetails.DialogTitle = LT.Get("Waypoint Details");
			_dialogWaypointDetails.TextBox1Title = LT.Get("Name:");
			_dialogWaypointDetails.TextBox2Title = LT.Get("Notes:");
			_dialogWaypointDetails.TextBox3Title = LT.Get("Lat") + ":" + Environment.NewLine + LT.Get("Lon") + ":";

			_dialogWaypointDetails.Textbox1ContentChanged += new NavTextboxContentChangedEventHandler(_dialogWaypointDetails_Textbox1ContentChanged);
			_dialogWaypointDetails.Textbox2ContentChanged += new NavTextboxContentChangedEventHandler(_dialogWaypointDetails_Textbox2ContentChanged);
			_dialogWaypointDetails.PositionChanged += new PositionChangedEventHandler(_dialogWaypointDetails_PositionChanged);
			_dialogWaypointDetails.TDsChanged += new TDsChangedEventHandler(_dialogWaypointDetails_TDsChanged);
			_dialogWaypointDetails.ImageSelected += new ImageSelectedDelegate(_dialogWaypointDetails_ImageSelected);

			// Turns each chart icon into a two-item object array, key then image, because the
			// dialog's ImageList takes an ArrayList of these pairs.
			KeyValuePair<string, Image>[] chartIcons = ChartIcons.Instance.GetChartIconInfoArray();
			ArrayList imageList = new ArrayList();

			foreach (KeyValuePair<string, Image> item in chartIcons)
			{
				imageList.Add(new object [] { item.Key, item.Value});
			}

			_dialogWaypointDetails.ImageList = imageList;
			// The left list shows range and bearing from the boat to the waypoint. The right list
			// shows the values recorded when the waypoint was created.
			_dialogWaypointDetails.SetLabelListTitlesLeft(LT.Get("Boat to Waypoint:"), new string [] { LT.Get("Range:"), LT.Get("Bearing:") });
			_dialogWaypointDetails.SetLabelListTitlesRight(LT.Get("Details when created:"), new string [] { LT.Get("Date/Time:"), LT.Get("Depth:"), LT.Get("Temperature:") });

			_dialogWaypointDetails.DialogMenu = menuController.GetMenu(ApplicationDialogMenu.dlgApplicationDialogWaypointDetail, GetWaypointDetailsMenuDelegates(), _dialogWaypointDetails.Key);
			_dialogWaypointDetails.TextBox4Title = LT.Get("Icon");
			_ChartPane.RegisterDialog(_dialogWaypointDetails);

			//_dialogWaypointLibrary
			_dialogWaypointLibrary = new NavScrollingGridDialog("_dialogWaypointLibrary");
			_dialogWaypointLibrary.DialogTitle = LT.Get("Waypoint Library");
			_dialogWaypointLibrary.GridInitialise(7, 45, WaypointLibraryColumns);
			_dialogWaypointLibrary.GridAddHeaderRow("row0", GetWaypointLibHeaderRow());
			_dialogWaypointLibrary.DialogMenu = menuController.GetMenu(ApplicationDialogMenu.dlgApplicationDialogWaypointLibrary, GetWaypointLibraryMenuDelegates(), _dialogWaypointLibrary.Key);
			_dialogWaypointLibrary.GridRowSelected += new GridRowClickedEventHandler(_dialogWaypointLibrary_GridRowSelected);
			_ChartPane.RegisterDialog(_dialogWaypointLibrary);

			// The AIS update events are subscribed only after every dialog exists, since their
			// handlers update the AIS list dialogs.
			SharedModuleManager.AISHandler.AISUpdateEvent += new AISUpdateDelegate(AISHandler_AISUpdateEvent);
            SharedModuleManager.AISHandler.AISUpdateSafetyMessageEvent += new AISUpdateSafetyMessageDelegate(AISHandler_AISUpdateSafetyMessageEvent);
		}

        /// <summary>
        /// Any exception thrown while updating the safety message list is caught and discarded
        /// here. It never reaches the AIS handler that raised the event.
        /// </summary>
        private void AISHandler_AISUpdateSafetyMessageEvent(object sender, AISUpdateSafetyMessageEventArgs e)
        {
            try
            {
                UpdateAISSafetyMessages();
            }
            catch { }
        }

		/// <summary>
		/// Does nothing unless Phantom Loran is enabled. When it is, the dialog's new position is
		/// turned into a TD pair using the configured GRI index and TD selection, and that pair is
		/// written back to the dialog.
		/// </summary>
		private void _dialogPositionInput_PositionChanged(object sender, PositionEditEventArgs e)
		{
			bool PhantomLoranEnabled = GlobalProperties.Instance.NavigationPhantomLoran;

			if (PhantomLoranEnabled)
			{
				// Calculate a new TD from this new position using the configured GRI
				string selectedTDs = GlobalProperties.Instance.NavigationTDs;
				TDPair NewTDPair = new TDPair(GlobalProperties.Instance.NavigationGRIIndex, _dialogPositionInput.Position, selectedTDs);
				// Set the dialog with new position
				_dialogPositionInput.TDs = NewTDPair;
			}
		}

		/// <summary>
		/// The reverse of the position handler: with Phantom Loran enabled, the edited TDs are
		/// converted to a position, which is written to the dialog. The conversion is also given
		/// the dialog's current position.
		/// </summary>
		private void _dialogPositionInput_TDsChanged(object sender, TDsEditEventArgs e)
		{
			if (GlobalProperties.Instance.NavigationPhantomLoran)
			{
				Position NewPosition = _dialogPositionInput.TDs.ToPosition(GlobalProperties.Instance.NavigationGRIIndex, _dialogPositionInput.Position);

				_dialogPositionInput.Position = NewPosition;
			}
		}

		/// <summary>
		/// If a route point is selected, this returns early while another editor holds the route.
		/// Otherwise it moves the waypoint linked to that point to the new TDs. A route point with
		/// no waypoint is left in place. If no route point is selected, the selected waypoint is
		/// moved instead.
		/// </summary>
		private void _dialogWaypointDetails_TDsChanged(object sender, TDsEditEventArgs e)
		{
			SelectionHandler SelectionManager = SharedModuleManager.SelectionHandler;

			Guid id = SelectionManager.SelectedRoutePoint;
			if (id != Guid.Empty)
			{
				if (SharedModuleManager.LeaseHandler.IsOtherEditingSelectedRoute())
				{
					return;
				}
				Route route = GetSelectedRoute();
				RoutePoint rp = route.Point(id);

				if (rp.Waypoint() != null)
					SharedModuleManager.UserObjectHandler.Move(rp.WaypointID, e.TDPair);
			}
			else
			{
				id = SelectionManager.SelectedWaypoint;

				if (id != Guid.Empty)
					SharedModuleManager.UserObjectHandler.Move(id, e.TDPair);
			}
		}

		/// <summary>
		/// Fills in the name field from the selected user object before saving the chosen image key
		/// and colour for that object.
		/// </summary>
		void _dialogWaypointDetails_ImageSelected(object sender, ImageSelectedEventArgs e)
		{
			UserObject UO = GetSelectedUserObject(true);

			FillEmptyNameField(UO.Name);

			SharedModuleManager.UserObjectHandler.SetImage(UO.ID, e.SelectedImageKey, e.SelectedColor);
		}

		/// <summary>
		/// With a route point selected, every point in the route whose position exactly equals the
		/// selected point's position is moved together. For example, in a route A, B, A2 where A2
		/// sits exactly on A, editing A moves both A and A2. Any linked waypoint is moved as well.
		/// If no route point is selected, only the selected waypoint is moved.
		/// </summary>
		private void _dialogWaypointDetails_PositionChanged(object sender, PositionEditEventArgs e)
		{
			SelectionHandler SelectionManager = SharedModuleManager.SelectionHandler;

			Guid id = SelectionManager.SelectedRoutePoint;
			if (id != Guid.Empty)
			{
				if (SharedModuleManager.LeaseHandler.IsOtherEditingSelectedRoute())
				{
					return;
				}
				Route route = GetSelectedRoute();
				RoutePoint rp = route.Point(id);

				for (int i = 0; i < route.Count; i++)
				{
					RoutePoint point = route.Point(i);
					if (point.Position.ExactlyEquals(rp.Position))
						SharedModuleManager.RouteHandler.MoveRoutePoint(route.ID, point.ID, e.Position);
				}

				// If the route point is a waypoint, also move the waypoint itself
				if (rp.Waypoint() != null)
					SharedModuleManager.UserObjectHandler.Move(rp.WaypointID, e.Position);
			}
			else
			{
				id = SelectionManager.SelectedWaypoint;

				if (id != Guid.Empty)
					SharedModuleManager.UserObjectHandler.Move(id, e.Position);
			}
		}

		/// <summary>
		/// Returns if nothing is selected. A name that is empty after trimming is not applied. A
		/// name starting with "?" first runs SpecialControl, and any result is saved as the
		/// object's notes. The rename is then still tried with the same text.
		/// </summary>
		private void _dialogWaypointDetails_Textbox1ContentChanged(object sender, NavTextboxContentChangedArgs e)
		{
			UserObject UO = GetSelectedUserObject(true);

			if (UO == null) return;

			string newContent = e.NewContent.Trim();

			if (newContent != string.Empty)
			{
				if (newContent.StartsWith("?"))
				{
					string result = SpecialControl(newContent);
					if (result != null)
						SharedModuleManager.UserObjectHandler.SetNotes(UO.ID, result);
				}

				RenamingResult renameResult = SharedModuleManager.UserObjectHandler.Rename(UO.ID, newContent);

				// A duplicate name is rejected. The message's '|' characters become line breaks.
				if (renameResult == RenamingResult.ErrorDuplicateName)
				{
					string Message = string.Format(LT.Get("_msgDuplicateWaypointName"), newContent).Replace('|', '\n');
					_ChartPane.ShowMessageReturn(Message, LT.Get("_dialogTitleRename"));
				}
			}
			// Show the current name
			_dialogWaypointDetails.TextBox1Content = UO.Name;
		}

	    /// <summary>
	    /// Matches a "?N/" prefix and runs that command. It returns text for the caller to save as
	    /// notes, or null for commands 0 and 7 and for any prefix it does not recognise.
	    /// </summary>
	    public string SpecialControl(string name)
	    {
		    VoyageHandler VoyageManager = SharedModuleManager.VoyageHandler;
		    // The operand is everything after the first three characters. For example,
		    // "?3/run.nmea" gives "run.nmea", and "?3/" alone gives an empty string.
		    string commandOperand = name.Length > 3 ? name.Substring(3) : string.Empty;

		    if (name.StartsWith("?0/***"))  // test value input
		    {
			    _ChartPane.ShowTestValuesInputform();
		    }
		    else if (name.StartsWith("?1/")) // consistency check
		    {
			    return Canvas.CheckConsistency().Replace('|', ':');
		    }
		    else if (name.StartsWith("?2/")) // show state string
		    {
			    return SharedModuleManager.VoyageHandler.GetStateString();
		    }
		    else if (name.StartsWith("?3/"))
		    {
			    // The NMEA file is set before the generator is turned on. The returned text echoes
			    // the operand followed by " start".
			    VoyageManager.NMEAFile = commandOperand;
			    VoyageManager.PositionGenerator = true;
			    return commandOperand+" start";
		    }
		    else if (name.StartsWith("?4/"))
		    {
			    VoyageManager.PositionGenerator = false;
			    return commandOperand + " stop";
		    }
		    else if (name.StartsWith("?5/"))
		    {
			    return Canvas.Repair();
		    }
		    else if (name.StartsWith("?6/"))
		    {
				// The cache refresh is refused while another editor holds the edit lease, and the
				// returned text says so.
				if (SharedModuleManager.LeaseHandler.OtherHoldsEditLease() )
					return "Editing locked";
				SharedModuleManager.RouteHandler.RefreshCache();
				SharedModuleManager.UserObjectHandler.RefreshCache();
				SharedModuleManager.TrackHandler.RefreshCache();
				return "Route and UserObject cache refresh";
			}
		    else if (name.StartsWith("?7/"))
		    {
			    // The channel viewer is only toggled on the master node. Either way the command
			    // returns null.
			    if (NodeConfigHelper.Instance.IsMaster)
			    {
				    UDPChannelDataListener.UDPChannelDataListener channelListener = UDPChannelDataListener.UDPChannelDataListener.Instance;
				    channelListener.ShowChannelViewer = !channelListener.ShowChannelViewer;
			    }
		    }
		    return null;
	    }

		/// <summary>
		/// Notes are saved exactly as typed. Unlike the name, they are not trimmed or checked for
		/// duplicates.
		/// </summary>
		private void _dialogWaypointDetails_Textbox2ContentChanged(object sender, NavTextboxContentChangedArgs e)
		{
			UserObject UO = GetSelectedUserObject(true);

			SharedModuleManager.UserObjectHandler.SetNotes(UO.ID, e.NewContent);
		}

		/// <summary>
		/// Ignored while another editor holds the selected route. A name that is empty after
		/// trimming is not applied, and a duplicate name brings up a message. The text box is then
		/// reset to the route's stored name.
		/// </summary>
		void _dialogRouteDetails_TextboxContentChanged(object sender, NavTextboxContentChangedArgs e)
		{
			if (SharedModuleManager.LeaseHandler.IsOtherEditingSelectedRoute())
			{
				return;
			}
			Route route = GetSelectedRoute();

			string newName = e.NewContent.Trim();

			if (newName != String.Empty)
			{
				RenamingResult result = SharedModuleManager.RouteHandler.ChangeRouteName(route.ID, newName);

				if (result == RenamingResult.ErrorDuplicateName)
				{
					string Message = string.Format(LT.Get("_msgDuplicateRouteName"), newName).Replace('|', '\n');
					_ChartPane.ShowMessageReturn(Message, LT.Get("_dialogTitleRename"));
				}
			}
			_dialogRouteDetails.GridTextBoxContent = route.Name;
		}

		/// <summary>
		/// True only when the selection handler has an edited item id and also a non-null EditedBy.
		/// </summary>
		private bool BusyEditing
		{
			get
			{
				return SharedModuleManager.SelectionHandler.Edited != Guid.Empty && SharedModuleManager.SelectionHandler.EditedBy != null;
			}
		}
		/// <summary>
		/// Does nothing while an edit is in progress. Otherwise it calls Return(-1), then opens
		/// panel V102b if a current route is set (and refreshes the button states), or V102a if
		/// not.
		/// </summary>
		public void GoToGoToPanel()
		{
			if ( BusyEditing )
				return;

			Return(-1);

			if (SharedModuleManager.VoyageHandler.CurrentRouteID != Guid.Empty)
			{
				GoSub("V102b");
				UpdateButtonStates();
			}
			else
			{
				GoSub("V102a");
			}
		}

		/// <summary>
		/// Has the same busy-editing guard and Return(-1) call. It opens V103, sets the show-tracks
		/// button from the canvas setting, and refreshes the route and user object caches so the
		/// panel shows current data.
		/// </summary>
		public void GoToWRTPanel()
		{
			if ( BusyEditing )
				return;

			Return(-1);

			GoSub("V103");
			Init("btnShowTracks", CanvasSetting.ShowTrack);

			SharedModuleManager.RouteHandler.RefreshCache();
			SharedModuleManager.UserObjectHandler.RefreshCache();
		}

		/// <summary>
		/// Unlike the other panel methods, this one has no busy-editing check and does not call
		/// Return(-1). It opens V107, selects the ModifySelected edit mode and turns snapping on.
		/// </summary>
		public void GoToCreateRouteContextPanel()
		{
			GoSub("V107");
			InitRadioButtons("WaypointEditMode", WaypointEditMode.ModifySelected);
			SetSnap(true);
		}
	}
}
