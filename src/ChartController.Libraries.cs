/*
 * Handles the chart pane's library and options dialogs for routes, tracks, waypoints and chart
 * display. Grid-row handlers parse the first selected row code as a Guid, set the enabled state of
 * the dialog buttons and publish the choice to SharedModuleManager.SelectionHandler. Action
 * handlers read that selection again and call the shared route, track, user-object, voyage, radar
 * or chart handlers. They then leave through ReturnDialog or ReturnAllDialogs, Return and
 * Deselect. Chart option toggles turn the button state from State into values on
 * SettingsDispatcher.
 */
using System;
using System.Drawing;

using Torrimex.Obdatra.Navigation;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.Applications.AbstractChart;
using Torrimex.Obdatra.Applications.Common;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.UI;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.EventMediator;
using Torrimex.Toolkit.LanguageTranslation;

using Torrimex.Obdatra.Common;
using Torrimex.Obdatra.Quantities;
using Torrimex.Obdatra.VoyageControl;

using UnitKey = Torrimex.Obdatra.Applications.Common.UnitKey;
using UnitItemKey = Torrimex.Obdatra.Applications.Common.UnitItemKey;
using Torrimex.Toolkit.ExceptionManagement;
using Torrimex.Obdatra.EventMediatorPublishableEvents;

namespace Torrimex.Obdatra.Applications.Chart
{	
	public sealed partial class ChartController : ControllerBase, IChartController
	{
		#region --- Route Dialogs -------------------------------------------------------------

		/// <summary>
		/// Moves the view only when the route's screen bounding box lies wholly outside the client
		/// area; a route that is on screen, or partly on screen, leaves the view unchanged apart
		/// from boat display being switched off.
		/// </summary>
		private void FindRouteOnChart (Route route)
		{
			if (Canvas.ShowBoat)
			{
			    Canvas.ShowBoat = false;
			}
            // Set the view correctly
			if (Canvas.ClientRectangle.Contains (Canvas.BoundingBox (route)))
			{
			    return;
            }

            // A box that is contained also intersects, so this test alone decides whether the view
            // stays; only a route that is entirely off screen reaches the best-fit code below.
            if (Canvas.ClientRectangle.IntersectsWith (Canvas.BoundingBox (route)))
			{
			    return;
            }
            
            // Show all of the route
            Rectangle bound = Canvas.BoundingBox (route);
			GlobePoint center;
			double scale;
			Canvas.GetBestFit (bound, out center, out scale);

			// Dividing by scale times 0.7 widens the fitted view: with MapScale 10000 and a
			// best-fit scale of 2, newScale is 10000 / 1.4, about 7143, rather than 5000. The
			// result is then clamped between MaxZoomIn and MaxZoomOut.
			double newScale = Canvas.MapScale / (scale * 0.7);

			if (newScale < ChartCanvas.MaxZoomIn)
			{
				newScale = ChartCanvas.MaxZoomIn;
			}
			if (newScale > ChartCanvas.MaxZoomOut)
			{
			    newScale = ChartCanvas.MaxZoomOut;
			}
			Canvas.SetView (newScale, center, Canvas.Azimuth);
		}

		/// <summary>
		/// Shows the selected route on this canvas's settings and frames it before asking the
		/// voyage handler to follow it. GetSelectedRoute must return a route, because its ID is
		/// read without a null check.
		/// </summary>
		private void DoFollowNow (object sender, MultiChangedEventArgs e)
		{
			Route selectedRoute = GetSelectedRoute ();
            Guid routeID = selectedRoute.ID;

		    // make the route visible
		    RouteHandler routeHandler = SharedModuleManager.RouteHandler;
		    routeHandler.Show (routeID, Canvas.SettingsID);
		    FindRouteOnChart (selectedRoute);

		    // follow the route
		    VoyageHandler voyageHandler = SharedModuleManager.VoyageHandler;
			// On success every dialog is closed and the controller returns to the chart; on
			// failure the dialogs are still closed, but control goes to view "V126" instead.
			if (voyageHandler.FollowRoute (routeID, Guid.Empty))
			{
				ReturnAllDialogs ();
				Return (-1);
				Deselect ();		// because you are no longer on a dialog
			}
			else
			{
				ReturnAllDialogs ();
				GoSub ("V126");
			}
		}

		/// <summary>
		/// Only the first selected row counts. The route the voyage handler is currently following
		/// keeps details, copy and edit enabled, but delete, display and follow are disabled for
		/// it. The return value tells the caller whether any row is selected.
		/// </summary>
		private bool UpdateRouteLibraryButtons ()
		{
			string [] selectedCodes = _dialogRouteLibrary.GridSelectedRowCodes ();
			bool routeSelected = selectedCodes != null && selectedCodes.Length > 0;
			// new Guid throws FormatException if a row code is not a valid Guid string.
			Guid selectedRouteID = routeSelected ? new Guid (selectedCodes [0]) : Guid.Empty;
			bool isCurrentRoute = selectedRouteID != Guid.Empty && selectedRouteID == SharedModuleManager.VoyageHandler.CurrentRouteID;

            bool enableDeleteOrDisplayButtons = routeSelected && !isCurrentRoute;

			SetDialogButtonState_RouteLibrary ("btnRouteDetails", routeSelected);
			SetDialogButtonState_RouteLibrary ("btnDeleteRoute", enableDeleteOrDisplayButtons);
			SetDialogButtonState_RouteLibrary ("btnCopyRoute", routeSelected);
			SetDialogButtonState_RouteLibrary ("btnDisplayRoute", enableDeleteOrDisplayButtons);
			SetDialogButtonState_RouteLibrary ("btnEditOnChart", routeSelected);
			SetDialogButtonState_RouteLibrary ("btnFollowNow", enableDeleteOrDisplayButtons);

			return routeSelected;
		}

		/// <summary>
		/// Publishes the selected route to the selection handler and syncs the display toggle from
		/// column 0. The cell holds translated text, so it is compared with LT.Get("Yes") and
		/// mapped back to the untranslated "Yes" or "No" value the toggle uses. With no selection
		/// the toggle is cleared and the shared selection is dropped.
		/// </summary>
		private void _dialogRouteLibrary_GridRowSelected (object sender, GridRowSelectedEventArgs e)
		{
			if (UpdateRouteLibraryButtons ())
			{
				string[] selectedCodes = _dialogRouteLibrary.GridSelectedRowCodes ();
				string routeID = selectedCodes[0];
				SharedModuleManager.SelectionHandler.SelectedRoute = new Guid (routeID);
				SharedModuleManager.SelectionHandler.LocallySelected = true; // tell other applications about the route selection
				string displayed = _dialogRouteLibrary.GridGetCellText (e.SelectedRowIndex, 0);
				string visible = displayed == LT.Get ("Yes") ? "Yes" : "No";
				SetDialogButtonValue (_dialogRouteLibrary, "MainPanel", "btnDisplayRoute", visible);
			}
			else
			{
				SetDialogButtonValue (_dialogRouteLibrary, "MainPanel", "btnDisplayRoute", string.Empty);
				SharedModuleManager.SelectionHandler.Deselect ();
			}
		}

		private void SetDialogButtonState_RouteLibrary (string buttonName, bool enable)
		{
            SetDialogButtonState (_dialogRouteLibrary, "MainPanel", buttonName, enable);
		}
		#endregion

		#region --- Track Dialogs -------------------------------------------------------------

		/// <summary>
		/// Returns false with Guid.Empty when the track grid has no selection; otherwise parses
		/// only the first selected code.
		/// </summary>
		private bool GetSelectedTrackID (out Guid trackID)
		{
			string[] codes = _dialogTrackLibrary.GridSelectedRowCodes ();
			if (codes == null || codes.Length == 0)
			{
				trackID = Guid.Empty;
				return false;
			}
			string code = codes[0];
			trackID = new Guid (code);
			return true;
		}

		/// <summary>
		/// DomainData carries the toggle's new value; only the exact string "Yes" turns display on.
		/// The same string is written back to the button so the button matches the handler state.
		/// </summary>
		private void DoDisplayTrack (object sender, MultiChangedEventArgs e)
		{
			Guid trackID;
			if (GetSelectedTrackID (out trackID))
			{
			    TrackHandler tm = SharedModuleManager.TrackHandler;
				tm.Display (trackID, e.EventTemplate.DomainData == "Yes");
				SetDialogButtonValue (_dialogTrackLibrary, "MainPanel", "btnDisplayTrack", e.EventTemplate.DomainData);
			}
		}

		private void DoShowTrackDirection (object sender, MultiChangedEventArgs e)
		{
			Guid trackID;
			if (GetSelectedTrackID (out trackID))
			{
			    TrackHandler tm = SharedModuleManager.TrackHandler;
				tm.ShowDirection (trackID, e.EventTemplate.DomainData == "Yes");
				SetDialogButtonValue (_dialogTrackLibrary, "MainPanel", "btnShowDirection", e.EventTemplate.DomainData);
			}
		}

		/// <summary>
		/// Opens the rename dialog pre-filled with the track's current name; nothing happens if the
		/// selected ID no longer resolves to a track.
		/// </summary>
		private void DoRenameTrack (object sender, MultiChangedEventArgs e)
		{
			Guid trackID;
			if (GetSelectedTrackID (out trackID))
			{
				TrackLocal track = SharedModuleManager.TrackHandler.Track(trackID);
				if (track != null)
				{
					ShowRenameTrackDialog (track.Name);
				}
			}
		}

		/// <summary>
		/// The dialog reports a finished edit through ContentChanged and a cancel through
		/// EditFormClosed. Both paths end in CloseRenameTrackDialog, which detaches these handlers.
		/// The dialog must be registered with the pane before OpenDialog can open it by key.
		/// </summary>
		private void ShowRenameTrackDialog (string initText)
		{
			NavTextboxEditDialog dialog = new NavTextboxEditDialog (initText);
			dialog.ContentChanged += new NavTextboxContentChangedEventHandler (TrackNameChanged);
			dialog.EditFormClosed += new EditFormClosedDelegate (CloseRenameTrackDialog);

			dialog.DialogMenu = new SoftKeyMenu ();
			dialog.Size = _ChartPane.CurrentTheme.GetSize (ThemeSize.NavTextboxEditDialog);
			dialog.Location = _ChartPane.CurrentTheme.GetLocation (ThemeLocation.NavTextboxEditDialog);
			dialog.CurrentTheme = _ChartPane.CurrentTheme;
			dialog.SetupSoftKeyMenu ();

			_ChartPane.RegisterDialog (dialog);
			_ChartPane.OpenDialog (dialog.Key);
		}

		/// <summary>
		/// Removing a newly built delegate works because delegate equality compares target and
		/// method, so the handlers attached in ShowRenameTrackDialog are the ones detached.
		/// </summary>
		private void CloseRenameTrackDialog (NavEditDialog dialog)
		{
			dialog.ContentChanged -= new NavTextboxContentChangedEventHandler (TrackNameChanged);
			dialog.EditFormClosed -= new EditFormClosedDelegate (CloseRenameTrackDialog);
			_ChartPane.CloseDialog ();
		}

		/// <summary>
		/// Adapter for the sender/EventArgs signature; the cast throws InvalidCastException if the
		/// sender is not a NavEditDialog.
		/// </summary>
		private void CloseRenameTrackDialog (object sender, EventArgs e)
		{
			CloseRenameTrackDialog ((NavEditDialog) sender);
		}

		/// <summary>
		/// The dialog is closed first, then the track ID is read again from the library grid, so
		/// the grid selection must still be in place. An empty name is ignored. Text beginning with
		/// "?0/" exports the track instead of renaming it, and that text is never stored as a name.
		/// </summary>
		private void TrackNameChanged (object sender, NavTextboxContentChangedArgs args)
		{
			CloseRenameTrackDialog ((NavEditDialog) sender);
			Guid trackID;
			if (GetSelectedTrackID (out trackID))
			{
				string sName = args.NewContent;
				if (String.IsNullOrEmpty (sName))
				{
					return;
				}
				// special action
				if (sName.StartsWith ("?0/"))
				{
					SharedModuleManager.TrackHandler.ExportTrack(trackID);
					return;
				}

				RenamingResult result = SharedModuleManager.TrackHandler.RenameTrack(trackID, sName);
				// Only a duplicate name produces feedback. The translated template receives the
				// name, and '|' in it becomes a line break, so "Track|{0}" with "A" shows two
				// lines; other results are silent.
				if (result == RenamingResult.DuplicatedName)
				{
					string msg = String.Format(LT.Get("_msgDuplicateTrackName"), sName).Replace('|', '\n');

					_ChartPane.ShowMessageReturn(
						msg,
						LT.Get("_dialogTitleRename")
						);
				}
			}
		}

		/// <summary>
		/// Asks for confirmation using the track's name. The ID is not passed along;
		/// DeleteTrackResponse reads the grid selection again when the answer arrives.
		/// </summary>
		private void PromptDeleteTrack (object sender, MultiChangedEventArgs e)
		{
			Guid trackID;
			if (GetSelectedTrackID (out trackID))
			{
				TrackLocal track = SharedModuleManager.TrackHandler.Track(trackID);
				if (track == null)
				{
					return;
				}
				string sQuestion = String.Format (LT.Get ("_deleteTrackPrompt"), track.Name).Replace ('|', '\n');
				_ChartPane.ShowMessage (sQuestion, LT.Get ("Delete Track"), LT.Get ("Ok"), LT.Get ("Cancel"), DeleteTrackResponse);
            }
		}

		/// <summary>
		/// Deletes only if the user confirmed and a row is still selected at that moment.
		/// </summary>
		private void DeleteTrackResponse (object sender, NavMessageResponseEventArgs args)
		{
			Guid trackID;
			if (args.Confirmed && GetSelectedTrackID (out trackID))
			{
				SharedModuleManager.TrackHandler.DeleteTrack(trackID);
			}
		}

		private void DoStartNewTrack(object sender, MultiChangedEventArgs e)
		{
			SharedModuleManager.TrackHandler.CreateTrack();
		}

		/// <summary>
		/// The voyage handler's current track can still be renamed and have its direction toggled,
		/// but it cannot be hidden or deleted. Returns whether any row is selected.
		/// </summary>
		private bool UpdateTrackLibraryButtons()
		{
			string[] selectedCodes = _dialogTrackLibrary.GridSelectedRowCodes();
			bool trackSelected = selectedCodes != null && selectedCodes.Length > 0;
			Guid selectedTrackID = trackSelected ? new Guid (selectedCodes[0]) : Guid.Empty;
			bool isCurrentTrack = selectedTrackID == SharedModuleManager.VoyageHandler.CurrentTrackID && selectedTrackID != Guid.Empty;

			bool enableDisplayOrDeleteButtons = trackSelected && !isCurrentTrack;

			SetDialogButtonState_TrackLibrary ("btnDisplayTrack", enableDisplayOrDeleteButtons);
            SetDialogButtonState_TrackLibrary("btnRenameTrack", trackSelected);
			SetDialogButtonState_TrackLibrary ("btnShowDirection", trackSelected);
			SetDialogButtonState_TrackLibrary ("btnDeleteTrack", enableDisplayOrDeleteButtons);

			return trackSelected;
		}

		private void _dialogTrackLibrary_GridRowSelected (object sender, GridRowSelectedEventArgs e)
		{
			SelectTrackRow (e.SelectedRowIndex);
		}

		/// <summary>
		/// Stores the selected track in the selection handler before refreshing the buttons. It
		/// then syncs the two toggles from grid columns 0 (visible) and 4 (direction) by comparing
		/// each cell with the translated "Yes".
		/// </summary>
		private void SelectTrackRow (int row)
		{
			Guid trackID;
			if (GetSelectedTrackID (out trackID))
			{
				SharedModuleManager.SelectionHandler.SelectedTrack = trackID;
				if (UpdateTrackLibraryButtons ())
				{
					string visible = _dialogTrackLibrary.GridGetCellText (row, 0);
					SetDialogButtonValue (_dialogTrackLibrary, "MainPanel", "btnDisplayTrack", visible == LT.Get ("Yes"));
					
					string direction = _dialogTrackLibrary.GridGetCellText (row, 4);
					SetDialogButtonValue (_dialogTrackLibrary, "MainPanel", "btnShowDirection", direction == LT.Get ("Yes"));
				}
				else
				{
					SetDialogButtonValue (_dialogTrackLibrary, "MainPanel", "btnDisplayTrack", string.Empty);
					SetDialogButtonValue (_dialogTrackLibrary, "MainPanel", "btnShowDirection", string.Empty);
				}
			}
			else
			{
                // With no selection only the button states are refreshed, which disables them; the
                // selection handler's track is left as it was.
                UpdateTrackLibraryButtons();
			}
		}

		private void SetDialogButtonState_TrackLibrary (string buttonName, bool enable)
		{
			SetDialogButtonState (_dialogTrackLibrary, "MainPanel", buttonName, enable);
		}

		#endregion

		#region --- Waypoint/User Object Dialogs ----------------------------------------------

		/// <summary>
		/// If the selected waypoint sits exactly on the active route point of a temporary route,
		/// the dialog closes and that route point is selected again. Otherwise the dialog closes,
		/// and only when no other dialog remains open does the controller return (for a hidden
		/// waypoint) and/or deselect (at view depth 1). Both can happen in one call.
		/// </summary>
		private void ReturnFromWaypointDetails (object sender, MultiChangedEventArgs e)
		{
			RoutePoint point = SharedModuleManager.RouteHandler.ActiveRoutePoint ();
			UserObject uo = SharedModuleManager.UserObjectHandler.UserObject (SharedModuleManager.SelectionHandler.SelectedWaypoint);

			// if the user has derived a new waypoint from the current route point, then it means 
			// that the user intends to move back to chart view, thus current route is no longer needed
			if (point != null && point.Route.IsTemporary && uo != null && point.Position.ExactlyEquals (uo.Position))
			{
				ReturnDialog ();
				SharedModuleManager.SelectionHandler.Select (point.Route.ID, point.ID, Guid.Empty);
			}
			else
			{
				ReturnDialog ();

				// But if there is another dialog then stay where we are
				if (!_ChartPane.HasOpenDialogs)
				{
					if (uo != null && !uo.Display)
					{
						Return (-1);
					}
					// Nothing under the cursor so deselect
					if (ViewHandler.Depth == 1)
					{
						Deselect ();
					}
				}
			}
		}

		/// <summary>
		/// Toggles visibility of the selected waypoint from the details dialog; here the settings
		/// argument is null, whereas the library version passes Canvas.SettingsID.
		/// </summary>
		private void DoDisplayWaypointFromDetailsDialog (object sender, MultiChangedEventArgs e)
		{
			Guid waypointID = SharedModuleManager.SelectionHandler.SelectedWaypoint;
			if (IsToggleButtonOn (_dialogWaypointDetails, "btnDisplayWaypoint"))
			{
			    UserObjectHandler uh = SharedModuleManager.UserObjectHandler;
			    uh.Show(waypointID, null);
			}
			else
			{
			    UserObjectHandler uh = SharedModuleManager.UserObjectHandler;
			    uh.Hide(waypointID, null);
			}
		}

		/// <summary>
		/// SaveFlags takes a mask and a value. With the button on, the call is (ShowName,
		/// ShowName), which sets the bit; with it off, (ShowName, 0) clears it. Other flags are
		/// left untouched. GetSelectedUserObject(true) must return an object, since uo.ID is read
		/// directly.
		/// </summary>
		private void DoDisplayNameOnChart (object sender, MultiChangedEventArgs e)
		{
			UserObject uo = GetSelectedUserObject (true);
			UserObjectFlags showNameFlag = 0;
			if (IsToggleButtonOn (_dialogWaypointDetails, "btnDisplayNameOnChart"))
			{
				showNameFlag = UserObjectFlags.ShowName;
			}
			SharedModuleManager.UserObjectHandler.SaveFlags (uo.ID, UserObjectFlags.ShowName, showNameFlag);
		}

		private void DoDisplayDepthAndTemperatureOnChart (object sender, MultiChangedEventArgs e)
		{
			UserObject uo = GetSelectedUserObject(true);
			UserObjectFlags flags = 0;
			// Depth and temperature share one button, so the mask always covers both bits and they
			// are set or cleared together.
			UserObjectFlags mask = UserObjectFlags.ShowDepth | UserObjectFlags.ShowTemperature;

			if (IsToggleButtonOn(_dialogWaypointDetails, "btnDisplayDepthTempOnChart"))
			{
				flags = mask;
			}
			SharedModuleManager.UserObjectHandler.SaveFlags (uo.ID, mask, flags);
		}

		/// <summary>
		/// Only two selection kinds are handled. A user object is shown and centred, and then the
		/// controller leaves all dialogs and deselects. A route point centres the view and shows
		/// its whole route, then CheckSelectRoute runs, so the route context is kept rather than
		/// deselected. Any other selected object does nothing.
		/// </summary>
		private void DoFindWaypointFromDetailsDialog (object sender, MultiChangedEventArgs e)
		{
			IPosition position = SharedModuleManager.SelectionHandler.SelectedObject;

			if (position is UserObject)
			{
				UserObject uo = (UserObject) position;
				Canvas.ShowBoat = false;
				Canvas.Center = uo.Position;

			    UserObjectHandler uoHandler = SharedModuleManager.UserObjectHandler;
			    uoHandler.Show(uo.ID, Canvas.SettingsID);
			    ReturnAllDialogs ();
                Return(-1);
			    Deselect(); // because you are not on a dialog
			}
			else if (position is RoutePoint)
			{
				RoutePoint rp = (RoutePoint) position;
			    Route route = rp.Route;

				Canvas.ShowBoat = false;
				Canvas.Center = position.Position;

			    RouteHandler rh = SharedModuleManager.RouteHandler;
			    rh.Show(route.ID, Canvas.SettingsID);
			    
			    ReturnAllDialogs ();
				CheckSelectRoute ();
			}
		}

		/// <summary>
		/// The dialogs are closed and the controller returns even when no user object is selected.
		/// </summary>
		private void DoShowRoutesSharingWaypoint (object sender, MultiChangedEventArgs e)
		{
            UserObject uo = GetSelectedUserObject(false);
			if (uo != null)
			{
			    RouteHandler rh = SharedModuleManager.RouteHandler;
			    rh.ShowRoutesSharingWaypoint(uo.ID, Canvas.SettingsID);
			}
			ReturnAllDialogs ();
			Return (-1);
		}

		/// <summary>
		/// Writes the name only into an empty box, so a name the user has already typed is kept.
		/// </summary>
		private void FillEmptyNameField (string name)
		{
			if (_dialogWaypointDetails.TextBox1Content == "")
			{
				_dialogWaypointDetails.TextBox1Content = name;
			}
		}

		/// <summary>
		/// Hidden user objects are uncached before leaving. Unlike most exits in this file, this
		/// one passes -2 to Return.
		/// </summary>
		private void ReturnFromWaypointLibrary (object sender, MultiChangedEventArgs e)
		{
			SharedModuleManager.UserObjectHandler.UncacheHiddenUserObjects ();
			ReturnAllDialogs ();
			Return (-2);
			Deselect ();		// because you are no longer on a dialog
		}

		/// <summary>
		/// Reads the first selected row without checking. UpdateWaypointLibraryButtons enables this
		/// button only when a row is selected.
		/// </summary>
		private void DoDisplayWaypointFromLibrary (object sender, MultiChangedEventArgs e)
		{
			string[] codes = _dialogWaypointLibrary.GridSelectedRowCodes ();
			string code = codes[0];
			Guid waypointID = new Guid (code);

			if (IsToggleButtonOn (_dialogWaypointLibrary, "btnDisplayWaypoint"))
			{
			    UserObjectHandler uh = SharedModuleManager.UserObjectHandler;
			    uh.Show(waypointID, Canvas.SettingsID);
			}
			else
			{
			    UserObjectHandler uh = SharedModuleManager.UserObjectHandler;
			    uh.Hide(waypointID, Canvas.SettingsID);
			}
		}

		/// <summary>
		/// Creates a waypoint at the vessel's current position from the voyage handler, with a
		/// generated name and flags to show its name and add it to the current route. Guid.Empty
		/// means creation failed, and then nothing is selected and no details dialog opens.
		/// </summary>
		private void DoAddWaypointToTheLibrary (object sender, MultiChangedEventArgs e)
		{
			GlobePoint position = SharedModuleManager.VoyageHandler.Position;
			UserObjectHandler handler	= SharedModuleManager.UserObjectHandler;
			Guid uoID = handler.Create (
				position, 
				GenerateWaypointName (), 
				null, 
				SpecialUserObject.Waypoint, 
				null, 
				ZoneFlags.None, 
				UserObjectFlags.ShowName | UserObjectFlags.AddToCurrentRoute,
				false
				);
			if (uoID != Guid.Empty)
			{
				// Select it
				SharedModuleManager.SelectionHandler.Select (Guid.Empty, Guid.Empty, uoID, true);
				// Finally open the details dialog
				ShowWaypointDetails (null);
			}
		}

		/// <summary>
		/// EnsureUserObjectVisible may return null; in that case the view is not moved, but boat
		/// display is still switched off and the dialog is still left.
		/// </summary>
		private void DoFindWaypointFromLibrary (object sender, MultiChangedEventArgs e)
		{
			string[] codes = _dialogWaypointLibrary.GridSelectedRowCodes ();
			string code = codes[0];
			UserObject uo = EnsureUserObjectVisible (new Guid (code));
			Canvas.ShowBoat = false;
			if (uo != null)
			{
				Canvas.Center = uo.Position;
			}
			ReturnDialog ();
			// because you are not on a dialog
            Return (-1);
            
            Deselect ();		
		}

		/// <summary>
		/// Shows the waypoint on this canvas and closes the library before asking the voyage
		/// handler to go to the waypoint's position. The object is looked up after Show and is used
		/// without a null check.
		/// </summary>
		private void DoGotoWaypointFromLibrary (object sender, MultiChangedEventArgs e)
		{
			string[] codes = _dialogWaypointLibrary.GridSelectedRowCodes ();
			string code = codes[0];
			Guid waypointID = new Guid (code);
			SharedModuleManager.UserObjectHandler.Show (waypointID, Canvas.SettingsID);
			ReturnDialog ();
			UserObject uo = SharedModuleManager.UserObjectHandler.UserObject(waypointID);
			SharedModuleManager.VoyageHandler.GoToPosition (uo.Position);
		}

		/// <summary>
		/// Delete and go-to need a selected waypoint that ViewHandler does not report as active.
		/// Display also needs one that no route references and that is not the anchor. For example,
		/// a selected, inactive waypoint used by a route can be deleted or navigated to, but its
		/// display cannot be toggled.
		/// </summary>
		private bool UpdateWaypointLibraryButtons ()
		{
			string [] selectedCodes = _dialogWaypointLibrary.GridSelectedRowCodes ();
			bool waypointSelected = selectedCodes != null && selectedCodes.Length > 0;
			Guid selectedWaypointID = waypointSelected ? new Guid (selectedCodes [0]) : Guid.Empty;

            // enable the delete and display waypoint buttons if the selected waypoint isn't the current one
			bool isCurrentWaypoint = selectedWaypointID != Guid.Empty && ViewHandler.IsWaypointActive (selectedWaypointID);
			bool enableDeleteOrDisplayButtons = waypointSelected && !isCurrentWaypoint;

			// also disable the show waypoint button if the waypoint is referenced by a route
			bool isReferenced = ViewHandler.IsWaypointReferenced (selectedWaypointID);

            SetDialogButtonState_WaypointLibrary ("btnWaypointDetails", waypointSelected);
			SetDialogButtonState_WaypointLibrary ("btnDeleteWaypoint", enableDeleteOrDisplayButtons);
			SetDialogButtonState_WaypointLibrary("btnDisplayWaypoint", enableDeleteOrDisplayButtons && !isReferenced && SharedModuleManager.AnchorHandler.AnchorID != selectedWaypointID);
			SetDialogButtonState_WaypointLibrary("btnFindOnChart", waypointSelected);
			SetDialogButtonState_WaypointLibrary("btnGoToWaypoint", enableDeleteOrDisplayButtons);

			return waypointSelected;
		}


		/// <summary>
		/// Selects the waypoint in the shared selection handler and syncs the display toggle from
		/// the translated text in column 0; with no selection the toggle is cleared and the shared
		/// selection is dropped.
		/// </summary>
		private void _dialogWaypointLibrary_GridRowSelected (object sender, GridRowSelectedEventArgs e)
		{
			if (UpdateWaypointLibraryButtons ())
			{
				string[] selectedCodes = _dialogWaypointLibrary.GridSelectedRowCodes ();
				string objectID = selectedCodes[0];
				SharedModuleManager.SelectionHandler.Select (Guid.Empty, Guid.Empty, new Guid (objectID), true);
				string displayed = _dialogWaypointLibrary.GridGetCellText (e.SelectedRowIndex, 0);
				SetDialogButtonValue (_dialogWaypointLibrary, "MainPanel", "btnDisplayWaypoint", displayed == LT.Get ("Yes"));
			}
			else
			{
				SetDialogButtonValue (_dialogWaypointLibrary, "MainPanel", "btnDisplayWaypoint", string.Empty);
				SharedModuleManager.SelectionHandler.Deselect ();
			}
		}

		private void SetDialogButtonState_WaypointLibrary (string buttonName, bool enable)
		{
			SetDialogButtonState (_dialogWaypointLibrary, "MainPanel", buttonName, enable);
		}
		#endregion

		#region --- Chart Options Dialogs -----------------------------------------------------

		/// <summary>
		/// DomainData holds either "Cancel" or a chart settings ID. Any ID other than
		/// ChartHandler.Unshared first reloads that ID's global settings. The same ID then becomes
		/// the canvas settings ID, the pane's remembered last view and the pane subtype.
		/// </summary>
		private void DoChartView (object sender, MultiChangedEventArgs e)
		{
			if (e.EventTemplate.DomainData == "Cancel")
			{
				return;
			}

			// change settings in global version
			ChartHandler chartHandler = SharedModuleManager.ChartHandler;

			string id = e.EventTemplate.DomainData;

			// Special action apply to all chart panes
			if (id != ChartHandler.Unshared)
			{
				chartHandler.LoadGlobalSettings (id);
			}

			// local pane value
			_AppLocal.SetLastChartView (Canvas.SettingsID = id);

			// apply local settings to chart 
			IChartSettings settings = chartHandler.Settings (id);
			_ChartPane.PaneSubType = id;
			// That ID's dispatcher is switched off while its settings are copied into the canvas
			// settings. The finally block switches it back on even if CopyTo throws.
			try
			{
				chartHandler.Dispatcher (id).Enabled = false;
				settings.CopyTo (Canvas.Settings);
			}
			finally
			{
				chartHandler.Dispatcher (id).Enabled = true;
			}

			((MultiButton) sender).AdditionalButtonText = LT.Get (id);
		}

		private void DoShowBoat (object sender, MultiChangedEventArgs e)
		{
			Canvas.ShowBoat = State (sender, e);
		}

		private void DoVesselOffset (object sender, MultiChangedEventArgs e)
		{
			SettingsDispatcher.VesselOffset = (VesselOffsetEnum) State (sender, e, typeof (VesselOffsetEnum));
		}

		/// <summary>
		/// The new orientation is always applied. When it is VesselHeading, the radar overlay is on
		/// and the radar is transmitting, a warning is shown if the voyage handler has no reliable
		/// heading.
		/// </summary>
		private void DoOrientation (object sender, MultiChangedEventArgs e)
		{
			Orientation val = (Orientation) State (sender, e, typeof (Orientation));
			SettingsDispatcher.Orientation = val;

			if (val == Orientation.VesselHeading)
			{
				RadarHandler radarHandler = SharedModuleManager.RadarHandler;
				if (CanvasSetting.RadarOverlay &&
					radarHandler.Status == RadarStatusEnum.Transmitting)
				{
					VoyageHandler _VoyageHandler = SharedModuleManager.VoyageHandler;
					if (!_VoyageHandler.HasReliableHeading())
					{
						_pane.ShowMessage(
							LT.Get ("Heading is not available").Replace ('|', '\n'),
							LT.Get ("No heading"),
							LT.Get ("Close"),
							string.Empty);
					}
				}
			}
		}

		private void DoGuardZone (object sender, MultiChangedEventArgs e)
		{
			SettingsDispatcher.GuardZone = State (sender, e);
		}

		private void DoPredictor (object sender, MultiChangedEventArgs e)
		{
			SettingsDispatcher.PredictorLine = State (sender, e);
		}

		private void DoCompass (object sender, MultiChangedEventArgs e)
		{
			SettingsDispatcher.VesselGraphics = (VesselGraphics) State (sender, e, typeof (VesselGraphics));
		}

		private void DoChartDetail (object sender, MultiChangedEventArgs e)
		{
			SettingsDispatcher.Detail = (ChartDetail) State (sender, e, typeof (ChartDetail));
		}

		/// <summary>
		/// One toggle drives both the two-shade depth display and the safe contour.
		/// </summary>
		private void DoShadeSafeDepths (object sender, MultiChangedEventArgs e)
		{
			bool val = State (sender, e);
			SettingsDispatcher.TwoShades = val;
			SettingsDispatcher.SafeContour = val;
		}

		private void DoChartBoundary (object sender, MultiChangedEventArgs e)
		{
			SettingsDispatcher.ShowMapBoundaries = State (sender, e);
		}

		private void DoLatLonGrid (object sender, MultiChangedEventArgs e)
		{
			SettingsDispatcher.LatLonGrid = State (sender, e);
		}

		/// <summary>
		/// One toggle drives both the light sectors and the light information.
		/// </summary>
		private void DoLightSectors (object sender, MultiChangedEventArgs e)
		{
			bool val = State (sender, e);
			SettingsDispatcher.LightSectorsOn = val;
			SettingsDispatcher.LightsInfo = val;
		}

		private void DoTrack (object sender, MultiChangedEventArgs e)
		{
			SettingsDispatcher.ShowTrack = State (sender, e);
		}

		/// <summary>
		/// The overlay list is filled before the sub-dialog opens, so the dialog shows the current
		/// overlay values.
		/// </summary>
		private void DoOtherOverlays (object sender, MultiChangedEventArgs e)
		{
			PopulateChartOverlays ();
			GoSubDialog ("_dialogOtherOverlays");
		}

		/// <summary>
		/// Enters view "V110" first, then sets its chart text, boundary and grid toggles from the
		/// current canvas settings.
		/// </summary>
		private void DoOtherChartSettings (object sender, MultiChangedEventArgs e)
		{
			GoSub ("V110");

			Init ("btnChartText", CanvasSetting.ChartText);
			Init ("btnChartBoundary", CanvasSetting.ShowMapBoundaries);
			Init ("btnLatLongGrid", CanvasSetting.LatLonGrid);
		}

		/// <summary>
		/// Callback for the "Radar to On" prompt. A confirmed answer starts the radar transmitting
		/// and turns the canvas radar overlay on; a declined answer changes nothing.
		/// </summary>
		private void SwitchRadarOn (object sender, NavMessageResponseEventArgs e)
		{
			if (e.Confirmed)
			{
				RadarHandler radarHandler = SharedModuleManager.RadarHandler;
				radarHandler.Status = RadarStatusEnum.Transmitting;

				Canvas.RadarOverlayActive = true;
			}
		}

		/// <summary>
		/// Does nothing when the overlay is being turned off. When it is turned on and the radar is
		/// not transmitting, the user is offered to switch it on through SwitchRadarOn. When the
		/// radar is transmitting but the heading is unreliable, a message with only a Close button
		/// is shown.
		/// </summary>
		private void CheckRadarOverlayAvailability (bool on, RadarStatusEnum status)
		{
			if (on)
			{
				if (status != RadarStatusEnum.Transmitting)
				{
					_pane.ShowMessage(
							LT.Get ("Radar is not transmitting"),
							LT.Get ("Radar to On"),
							LT.Get ("Yes"),
							LT.Get ("No"),
							SwitchRadarOn);
				}
				else
				{
					VoyageHandler vessel = SharedModuleManager.VoyageHandler;
					if (!vessel.HasReliableHeading())
					{
						_pane.ShowMessage(
							LT.Get ("Heading is not available").Replace ('|', '\n'),
							LT.Get ("No heading"),
							LT.Get ("Close"),
							string.Empty);
					}
				}
			}
		}
		#endregion
	}
}
