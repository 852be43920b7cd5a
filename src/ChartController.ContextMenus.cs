/*
 * Handles the chart's context-menu buttons for a waypoint, a route point, a whole route and the
 * chart marker, and fills the waypoint-details and route-details dialogs those buttons open. Each
 * handler reads the current selection from SharedModuleManager.SelectionHandler and acts through
 * the route, voyage, user-object or lease handlers. It then moves through the menu stack with
 * GoSub, GoSubDialog and Return, and goes to view "V126" when an action is refused. Dialog
 * contents are written into the _dialogWaypointDetails and _dialogRouteDetails fields before each
 * dialog is pushed, so populate calls come before GoSubDialog. PopulateWaypointDetails is shared
 * by several handlers and turns a route point into the user object behind it where one can be
 * found.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Torrimex.Obdatra.Common;
using Torrimex.Obdatra.Common.DateTimeProvider;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.Applications.AbstractChart;
using Torrimex.Obdatra.SharedUI;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.SetupProperties;
using Torrimex.Obdatra.VoyageControl;
using Torrimex.Toolkit.LanguageTranslation;
using Torrimex.Obdatra.Common.UnitConversion;
using Torrimex.Obdatra.Applications.Common;
using Torrimex.Toolkit.ExceptionManagement;

namespace Torrimex.Obdatra.Applications.Chart
   {
   public sealed partial class ChartController : ControllerBase, AbstractChart.IChartController
      {
      #region context a
      /// <summary>
      /// Puts the context A panel back into its starting form: the go-to button gets its translated
      /// label, and the hide and delete buttons are enabled whatever state they were left in.
      /// </summary>
      private void ResetContextA(SoftKeyMenu menu)
         {
            // context a
            menu.GetButton("ContextMenuAPanel", "btnGoToWaypoint").Text = LT.Get("GoTo|Waypoint");
            menu.GetButton("ContextMenuAPanel", "btnHideWaypoint").State = ButtonState.Enabled;
            menu.GetButton("ContextMenuAPanel", "btnDeleteWaypoint").State = ButtonState.Enabled;
         }

      private void DoMoveWaypoint(object sender, MultiChangedEventArgs e)
         {
         // The V123 submenu is pushed first, and only then is the UI mode handler asked to set and
         // announce the pane mode, so the mode it applies is the one for the moving step.
         GoSub("V123"); // move waypoint
         SharedModuleManager.UIModeHandler.SetPaneModeAndNotify();
         }

      private void DoHideWaypoint(object sender, MultiChangedEventArgs e)
         {
         // Hiding is recorded against this canvas's SettingsID, so the waypoint is hidden only for
         // this chart's settings and is not deleted; Return then leaves the context menu.
         SharedModuleManager.UserObjectHandler.Hide(SharedModuleManager.SelectionHandler.SelectedWaypoint, Canvas.SettingsID);
         Return();
         }

      private void DoWaypointDetails(object sender, MultiChangedEventArgs e)
         {
         // The details dialog opens only when the lease handler reports that nobody else is
         // editing the selected route; otherwise the user is sent to V126.
         if (!SharedModuleManager.LeaseHandler.IsOtherEditingSelectedRoute())
            {
            // The dialog fields are written before the dialog is pushed, so it opens already
            // filled.
            PopulateWaypointDetails(SharedModuleManager.SelectionHandler.SelectedObject);
            GoSubDialog("_dialogWaypointDetails");
            }
         else GoSub("V126"); // can't edit route being followed
         }
         /// <summary>
         /// takes an Iposition object corresponding to an object already on the chart.
         /// Can be a route waypoint (temporary) or a waypoint of some kind, which is walked
         /// </summary>
         /// <param name="chartObject"></param>
      public void ShowWaypointDetails(IPosition chartObject)
         {
         // With null, PopulateWaypointDetails is skipped and the dialog opens with whatever it
         // already holds; DoCreateWaypointHere calls it this way after selecting the new object.
         if (chartObject != null)
            {
            PopulateWaypointDetails(chartObject);
            }
         GoSubDialog("_dialogWaypointDetails");
         }

      private void ChangeTdsContent(GlobePoint pos)
         {
         // TD values are computed from the position using the global GRI index and TD set, and the
         // result replaces the dialog's TD text box content.
         string tdSet = GlobalProperties.Instance.NavigationTDs;
         TDPair tds = new TDPair(GlobalProperties.Instance.NavigationGRIIndex, pos, tdSet);
         _dialogWaypointDetails.TextBox5Content = tds;
         }

      private void OnConfirmationToEditTdsDialog(object sender, NavMessageResponseEventArgs e)
         {
         // The dialog field may not have been created yet, so the response is forwarded only when
         // it exists; the dialog's own handler decides what a yes or no does.
         if (_dialogWaypointDetails != null)
         _dialogWaypointDetails.CallActionOnConfirmationToEditTDs(this, e);
         }

      private void OnConfirmationToEditLatLonDialog(object sender, NavMessageResponseEventArgs e)
         {
         // Same forwarding as for the TD confirmation, but for the latitude/longitude edit answer.
         if (_dialogWaypointDetails != null)
         _dialogWaypointDetails.CallActionOnConfirmationToEditLatLon(this, e);
         }

      ///  Show a generic alert message pane saying that if you edit the TDs
      ///  it will mean that the selected waypoint is no longer associated with
      ///  its current route
        private void ShowConfirmationToEditTdsDialog(object sender, NavMessageResponseEventArgs e)
         {
             // The Yes/No answer goes straight to the dialog's CallActionOnConfirmationToEditTDs,
             // so the controller never sees the reply itself.
             _pane.ShowMessage(LT.Get("ConfirmationToEditTDs"),
                               LT.Get("TitleConfirmationToEditTDs"),
                              LT.Get("Yes"), LT.Get("No"),
                            _dialogWaypointDetails.CallActionOnConfirmationToEditTDs);
         }

      ///  Show a generic alert message pane saying that if you edit the Lat/Lons
      ///  it will mean that the selected waypoint is no longer associated with
      ///  its current route
      private void ShowConfirmationToEditLatLonDialog(object sender, NavMessageResponseEventArgs e)
         {
          // As with the TD prompt, the dialog's own callback receives the answer.
          _pane.ShowMessage(LT.Get("ConfirmationToEditLatLon"),
                            LT.Get("TitleConfirmationToEditLatLon"),
                            LT.Get("Yes"), LT.Get("No"),
                          _dialogWaypointDetails.CallActionOnConfirmationToEditLatLon);
         }

      /// <summary>
      /// Fills the waypoint-details dialog for a chart object in several steps: it measures range
      /// and bearing from the boat, replaces a route point with a matching user object, copies that
      /// object's fields or clears them, sets the toggle buttons, writes the left and right label
      /// lists, and finally shows or hides the TD section.
      /// </summary>
      private void PopulateWaypointDetails(IPosition chartObject)
         {
         SelectionHandler sel = SharedModuleManager.SelectionHandler;
         GlobePoint boatPosition = SharedModuleManager.VoyageHandler.Position;
         // Range and bearing from the boat always use a great-circle calculation here, while
         // PopulateRouteDetails uses the route's own curve type.
         IGlobeCalc gcalc = GlobeCalc.Instance(Curve.GreatCircle);
         Distance dist;
         Angle bearing = Angle.Zero;
         Depth depth = Depth.Unknown;
         Temperature temperature = Temperature.Unknown;
         DateTime timeCreated;

         GlobePoint pos = chartObject.Position;
         // The position box is set from the object that was passed in, before any route point is
         // swapped for a user object below, and the range and bearing below also use this
         // position.
         _dialogWaypointDetails.TextBox3Content = pos;

         dist = gcalc.Length(boatPosition, pos);
         bearing = gcalc.Course(boatPosition, pos);
         bearing.To360();

         // The relative bearing is the true bearing minus the vessel heading, so it tells where
         // the point lies off the bow rather than where it lies from north.
         Angle relativeBearing = bearing - SharedModuleManager.VoyageHandler.Heading;
         relativeBearing.To180();
         // No side is shown when the relative bearing formats as "000": 0.3° gets no side, while
         // -35.2° gets the port abbreviation and is later shown as 035 by the Math.Abs at the
         // relative line.
         string bearingSide = relativeBearing.InDeg.ToString("000") != "000" ? LT.Get(relativeBearing.InDeg < 0 ? "_abbrPort" : "_abbrStbd") : string.Empty;

         bool nameShown = false;
         bool depthTempKnown = false;
         bool depthTempShown = false;
         MultiButton btnDisplayWaypoint = _dialogWaypointDetails.DialogMenu.GetButton("btnDisplayWaypoint");
         MultiButton btnDisplayDepthTempOnChart = _dialogWaypointDetails.DialogMenu.GetButton("btnDisplayDepthTempOnChart");
         // Route points are not drawn on the chart, so the code looks for a user object in this
         // order: the route point's own waypoint, then for a temporary route the first user object
         // at the same position, then GetSelectedUserObject(true).
         RoutePoint rp = chartObject as RoutePoint;
         if (rp != null)
            {
            // selected an temporary route point (they aren't drawn, replace them with a User Object like them if any
            chartObject = null;
            UserObject uo = rp.Waypoint() as UserObject;
            if (uo != null)
               {
               chartObject = uo;
               }
            else
               {
               if (rp.Route.IsTemporary)
                  {
                  chartObject = ViewHandler.FirstUserObjectAt(rp.Position);
                  }
               if (chartObject == null)
                  {
                  chartObject = GetSelectedUserObject(true);
                  }
               }
            }
         // Default colour index used when the object is not a user object; a user object replaces
         // it with its own ColorID.
         int colorIndex = 1; //red
         UserObject selectedUo = chartObject as UserObject;
         if (selectedUo != null)
            {
            // The dialog ID and the selection's SelectedWaypoint are set together, so later dialog
            // actions and selection-based handlers act on the same object.
            _dialogWaypointDetails.ID = sel.SelectedWaypoint = selectedUo.ID;
            _dialogWaypointDetails.TextBox1Content = selectedUo.Name;
            _dialogWaypointDetails.TextBox2Content = selectedUo.Notes;
            _dialogWaypointDetails.SelectedIcon = ChartIcons.Instance.Get(selectedUo.ImageID, UserObjectResources.Instance().GetColor(selectedUo.ColorID));
            _dialogWaypointDetails.SelectedIconColor = selectedUo.ColorID;
            _dialogWaypointDetails.SelectedIconTitle = selectedUo.ImageID;
            depth = selectedUo.Depth;
            temperature = selectedUo.WaterTemperature;
            timeCreated = selectedUo.TimeCreated;
            // Math.Max keeps the colour index at zero or above before it is written to
            // SelectedIconColor.
            colorIndex = Math.Max(0, (int)selectedUo.ColorID);
            nameShown = selectedUo.OneOf(UserObjectFlags.DisplayName);
            // The depth/temperature toggle starts from the object's DisplayTdsSeqNo flag.
            depthTempShown = selectedUo.OneOf(UserObjectFlags.DisplayTdsSeqNo);
            // The depth/temperature display counts as known when at least one of the two values is
            // known; this flag enables the toggle button further down.
            if (!(depth.IsUnknown() && temperature.IsUnknown()))
               {
               depthTempKnown = true;
               }
            Init(_dialogWaypointDetails, "btnDisplayWaypoint", ViewHandler.IsWaypointOnChart(selectedUo.ID));
            // The display-waypoint button is enabled only when ViewHandler does not report the
            // object as referenced and the object lacks the NonModifiable flag.
            SetButtonState(btnDisplayWaypoint, !ViewHandler.IsWaypointReferenced(selectedUo.ID) && !selectedUo.OneOf(UserObjectFlags.NonModifiable));
            }
         else
            {
            // This branch can only be reached when one of the lookups above returned a RoutePoint,
            // because any RoutePoint passed in has already been replaced.
            RoutePoint selectedRp = chartObject as RoutePoint;
            if (selectedRp != null)
               {
               // selected a route point
               sel.Select(selectedRp.Route.ID, selectedRp.ID, Guid.Empty);
               selectedRp.Route.Index(selectedRp.ID);
               timeCreated = selectedRp.TimeCreated;
               nameShown = true;
               Init(_dialogWaypointDetails, "btnDisplayWaypoint", ViewHandler.IsRouteOnChart(selectedRp.Route.ID));
               }
            else
               {
               // new user point 
               timeCreated = NSDateTime.Instance.UtcNow;
               nameShown = false;
               depthTempShown = false;
               Init(_dialogWaypointDetails, "btnDisplayWaypoint", false);
               SetButtonState(btnDisplayWaypoint, false);
               }
            // For anything that is not a user object, the display-waypoint button ends up
            // disabled, the depth/temperature toggle ends up off, and the name, notes and icon
            // fields are cleared.
            SetButtonState(btnDisplayWaypoint, false);
            colorIndex = 1;
            depthTempShown = false;

            _dialogWaypointDetails.TextBox1Content = "";
            _dialogWaypointDetails.TextBox2Content = "";
            _dialogWaypointDetails.SelectedIcon = null;
            _dialogWaypointDetails.SelectedIconColor = 1;
            _dialogWaypointDetails.SelectedIconTitle = "";
            }

         // This final write wins over the value of 1 set in the clearing block, so a user object
         // keeps its own colour.
         _dialogWaypointDetails.SelectedIconColor = colorIndex;

         Init(_dialogWaypointDetails, "btnDisplayNameOnChart", nameShown);
         Init(_dialogWaypointDetails, "btnDisplayDepthTempOnChart", depthTempShown);

         // The depth/temperature toggle is usable only when a user object has a known depth or
         // temperature; in every other case it stays disabled.
         SetButtonState(btnDisplayDepthTempOnChart, depthTempKnown);

         string line1 = string.Empty, line2 = string.Empty, line3 = string.Empty, localTimeString = string.Empty;

         //set the labels
         if (SharedModuleManager.VoyageHandler.HasReliablePosition())
            {
            // DistFmt picks a format string from the metre value, and the same metre value is then
            // formatted with it.
            line1 = string.Format(NauticalFormatProvider.Instance, NauticalFormatProvider.DistFmt(dist.InMeters), dist.InMeters);
            line2 = string.Format(NauticalFormatProvider.Instance, LT.Get("Compass") + ' ' + BearingString(bearing));
            // The relative-bearing line also needs a reliable heading, because it subtracts the
            // heading.
            if (SharedModuleManager.VoyageHandler.HasReliableHeading())
               {
               line3 = string.Format("{0} {1}{2} {3}", LT.Get("Relative"), Math.Abs(relativeBearing.InDeg).ToString("000"), Constants.Conversion.DegreesSymbol, bearingSide);
               }
            }
         _dialogWaypointDetails.SetLabelListValuesLeft(new string[] { line1, line2, line3 });

         // right side Time/Depth/Temperature 
         localTimeString = string.Format(NauticalFormatProvider.Instance, "{0:ns.TimeLocal.+u}", timeCreated);
         // The local creation time has its line breaks turned into spaces so it fits a single
         // label, and an unknown depth or temperature shows the translated "N/A".
         _dialogWaypointDetails.SetLabelListValuesRight(new string[]
         {
            localTimeString.Replace('\n',' '),
            depth.IsUnknown() ? LT.Get("N/A") : string.Format(NauticalFormatProvider.Instance, "{0:ns.Depth.+u[0.0]}", depth.InMeters),
            temperature.IsUnknown() ? LT.Get("N/A") : string.Format(NauticalFormatProvider.Instance, "{0:ns.Temperature.+u[0]}", temperature.InCelsius)
         });

         // The TD section is filled only when phantom Loran is enabled and the object is a user
         // object; in every other case both confirmation delegates are cleared and the TD box is
         // hidden.
         if (GlobalProperties.Instance.NavigationPhantomLoran)
            {
            UserObject uo = chartObject as UserObject;
            if (uo != null)
               {
               TDPair tds = uo.TDPair;
               string tdsTitle = string.Format("{0}\n{1}:\n", LT.Get("TDs"), LT.Get("GRI"));
               _dialogWaypointDetails.TextBox5Content = uo.TDPair;
               // With no stored TDs, values are computed from the object's position and passed in
               // as calculated, and the title has no GRI number; with stored TDs, the title ends
               // with the GRI derived from the object's GRI.
               if (tds.IsNull)
                  {
                  tds = new TDPair(GlobalProperties.Instance.NavigationGRIIndex, uo.Position, GlobalProperties.Instance.NavigationTDs);// tds are calculated directly from position
                  _dialogWaypointDetails.SetCalculatedTDPair(tds);
                  _dialogWaypointDetails.TextBox5Title = tdsTitle;
                  }
               else
                  {
                  int gri = PhantomLoranCalc.GRI(uo.GRI);
                  _dialogWaypointDetails.TextBox5Title = tdsTitle + gri;
                  }
               // The confirmation delegates are assigned only when they are empty, so the dialog
               // asks before a TD or latitude/longitude edit breaks the waypoint's route link.
               if (_dialogWaypointDetails.ConfirmationToEditTDsNeededDelegate == null)
                  {
                  _dialogWaypointDetails.ConfirmationToEditTDsNeededDelegate = ShowConfirmationToEditTdsDialog;
                  }
               if (_dialogWaypointDetails.ConfirmationToEditLatLonNeededDelegate == null)
                  {
                  _dialogWaypointDetails.ConfirmationToEditLatLonNeededDelegate = ShowConfirmationToEditLatLonDialog;
                  }
               _dialogWaypointDetails.TDsVisible = true;
               }
            else
            {
                _dialogWaypointDetails.ConfirmationToEditTDsNeededDelegate = null;
                _dialogWaypointDetails.ConfirmationToEditLatLonNeededDelegate = null;
                _dialogWaypointDetails.TDsVisible = false;
            }
         }
         else
            {
            _dialogWaypointDetails.ConfirmationToEditTDsNeededDelegate = null;
            _dialogWaypointDetails.ConfirmationToEditLatLonNeededDelegate = null;
            _dialogWaypointDetails.TDsVisible = false;
            }
         }

      private void ReturnFromContextA(object sender, MultiChangedEventArgs e)
         {
         // The selection is cleared before Return, so the main menu does not open with the
         // waypoint still selected.
         Deselect();
         Return(); // main menu
         }
      #endregion

      #region context d
      private void DoFollowRouteFromHere(object sender, MultiChangedEventArgs e)
         {
         // Chooses among three actions: stop the voyage when the selected point is the current
         // route point, re-target within the route already being followed, or start following the
         // selected route from the selected point.
         VoyageHandler voyage = SharedModuleManager.VoyageHandler;
         SelectionHandler selection = SharedModuleManager.SelectionHandler;
         bool isCurrentRoutePoint = SharedModuleManager.VoyageHandler.CurrentRoutePointID == selection.SelectedRoutePoint;
         if (isCurrentRoutePoint) // if doing this on the same route point as the continuing route point, it should do follow route, which would stop route
            {
            voyage.AbortVoyage();
            }
         else if (selection.SelectedRoute == SharedModuleManager.VoyageHandler.CurrentRouteID)
            {
            voyage.Follow(selection.SelectedRoutePoint);
            }
         else if (!voyage.FollowRoute(selection.SelectedRoute, selection.SelectedRoutePoint))
            {
            // On failure the context menu is closed first, so V126 opens on top of the previous
            // menu, and the early return skips the normal exit below.
            Deselect();
            Return();
            GoSub("V126");// ok existing error msg
            return;
            }

         Deselect();
         Return();
         }

      private void DoEditRoute(object sender, MultiChangedEventArgs e)
         {
         // The route is looked up while the selection is still set, before the context menu is
         // closed.
         var route = SharedModuleManager.RouteHandler.Route(SharedModuleManager.SelectionHandler.SelectedRoute);
         ReturnFromContextD(sender, e); // otherwise add/delete in editing route will add to the route menu bar
         FindRouteOnChart(route);
         // When BeginEditRoute succeeds, the selection records ViewHandler as the editor; when it
         // is refused, V126 is shown.
         if (SharedModuleManager.RouteHandler.BeginEditRoute(route.ID))
            {
            SharedModuleManager.SelectionHandler.EditedBy = ViewHandler;
            }
         else
            {
            GoSub("V126"); // ok existing error msg
            }
         }

      private void DoHideRoute(object sender, MultiChangedEventArgs e)
         {
         if (!SharedModuleManager.LeaseHandler.IsOtherEditingSelectedRoute())
            {
            // Like the waypoint hide, the route is hidden only for this canvas's SettingsID.
            SharedModuleManager.RouteHandler.Hide(SharedModuleManager.SelectionHandler.SelectedRoute, Canvas.SettingsID);
            Deselect();
            ReturnFromContextBC(sender, e);
            }
         else GoSub("V126"); // canot edit route already being edited
         }

      private void DoRoutePointDetails(object sender, MultiChangedEventArgs e)
         {
         if (!SharedModuleManager.LeaseHandler.IsOtherEditingSelectedRoute())
            {
            // A user object at the selected route point is preferred over the bare route point; if
            // there is none, the raw selection is used, and when that is null too no dialog opens.
            IPosition chartObject = GetSelectedUserObject(false);
            if (!(chartObject is UserObject)) // if there is a waypoint at this position on the route, edit that instead of the route point
               {
               chartObject = SharedModuleManager.SelectionHandler.SelectedObject;
               }
            if (chartObject == null)
               {
               return;
               }
            PopulateWaypointDetails(chartObject);
            GoSubDialog("_dialogWaypointDetails");
            }
         else GoSub("V126");
         }
      #endregion

      #region context b
      private void DoRouteDetails(object sender, MultiChangedEventArgs e)
      {
         Guid routeID = SharedModuleManager.SelectionHandler.SelectedRoute;
         Route route = SharedModuleManager.RouteHandler.Route(routeID);
         ShowRouteDetails(route);
         }

      /// <summary>
      /// The buttons are updated only after the dialog is pushed, so they are set on the dialog
      /// that is now showing.
      /// </summary>
      private void ShowRouteDetails(Route route)
         {
         PopulateRouteDetails(route);
         GoSubDialog("_dialogRouteDetails");
         UpdateRouteDetailsButtons();
         }

      /// <summary>
      /// Rebuilds the route-details grid: a header row, the route name and totals, one row per
      /// route point in route order, and finally the selection of the row for the selected route
      /// point.
      /// </summary>
      private void PopulateRouteDetails(Route route)
         {
         Speed cruisingSpeed = SharedModuleManager.NavSettingsHandler.CruisingSpeed;
         string cruisingSpeedText = CruisingSpeedStr();
         _dialogRouteDetails.GridDeleteAllRows();
         string[] headerArray = new string[]
            {
               LT.Get("Icon"),
               LT.Get("Number"),
               LT.Get("Waypoint Name"),
               LT.Get("Dist to End"),
               LT.Get("Duration @") + ' ' + cruisingSpeedText,
               LT.Get("Leg Length"),
               LT.Get("Leg Bearing")
            };
         _dialogRouteDetails.GridSetHeaderRow(headerArray);
         _dialogRouteDetails.GridTextBoxContent = route.Name;

         _dialogRouteDetails.DataLabel2Title = LT.Get("Total Time @") + cruisingSpeedText;
         Distance totalDistance = route.TotalDistance();
         // The total time is the total route distance divided by the cruising speed taken from the
         // navigation settings.
         Duration totalTime = totalDistance / cruisingSpeed;
         _dialogRouteDetails.DataLabel1Text = string.Format(NauticalFormatProvider.Instance, NauticalFormatProvider.DistFmt(totalDistance.InMeters), totalDistance.InMeters);
         _dialogRouteDetails.DataLabel2Text = totalTime.ToShortString();

         _dialogRouteDetails.ID = route.ID;
         IGlobeCalc calc = GlobeCalc.Instance(route.Curve);
         int count = route.Count;
         Guid selectedRoutePointID = SharedModuleManager.SelectionHandler.SelectedRoutePoint;
         // Holds the 1-based row of the selected route point and stays -1 when that point is not
         // in this route.
         int index = -1; // row number selected

         _dialogRouteDetails.BeginAdd();
         for (int i = 0; i < count; i++)
         {
            RoutePoint p = route.Point(i);
            Guid waypointID = p.WaypointID;
            // Rows are numbered from 1, so a point with no linked waypoint is named "w1", "w2" and
            // so on.
            int rowNumber = i + 1;
            string name = "w" + rowNumber;

            Distance distanceToEnd = route.PartialDistance(route.Point(i).Position, rowNumber); // from here to end of path (i.e. TTG)
            // Each row's duration is its remaining distance divided by the same cruising speed
            // used for the totals.
            Duration duration = distanceToEnd / cruisingSpeed ;

            Distance legDist = Distance.Zero;
            Angle course = Angle.Zero;
            // A leg runs from this point to the next one, so the last point has no leg; its leg
            // length and bearing cells are left blank below.
            if (i < count - 1)
               {
               GlobePoint legStart = p.Position;
               GlobePoint legEnd = route.Point(i + 1).Position;
               legDist = calc.Length(legStart, legEnd);
               course = calc.Course(legStart, legEnd);
               course.To360();
               }
            string iconID = "";
            byte colID = 0;

            //check to see if the route point has a waypoint with it
            if (waypointID != Guid.Empty)
            {
                UserObject uo = SharedModuleManager.UserObjectHandler.UserObject(waypointID);
                if (uo != null)
                {
                    name = uo.Name;
                    colID = uo.ColorID;
                    iconID = uo.ImageID;
                }
            }
            bool lastRow = i == count - 1; // last row

            double legMeters = legDist.InMeters;
            double distanceToEndMeters = distanceToEnd.InMeters;

            _dialogRouteDetails.GridAddRow(p.ID.ToString(), new string[]
                {
                    colID == 0 ? iconID : null,
                    rowNumber.ToString(),
                    name,
                    string.Format(NauticalFormatProvider.Instance, NauticalFormatProvider.DistFmt(distanceToEndMeters), distanceToEndMeters),
                    duration.ToShortString(),
                    lastRow ? "" : string.Format(NauticalFormatProvider.Instance, NauticalFormatProvider.DistFmt(legMeters), legMeters),
                    lastRow ? "" : string.Format(NauticalFormatProvider.Instance, BearingString(course))
                    });
            if (colID != 0)
            {
                Color color = UserObjectResources.Instance().GetColor(colID);
                Image image = ChartIcons.Instance.Get(iconID, color);
                _dialogRouteDetails.SetGridCellImage(rowNumber, 0, image);
            }
            // If the same ID appeared twice, the last matching row would be the one kept.
            if (p.ID == selectedRoutePointID)
                  {
                  index = rowNumber;
                  }
            }
         // Rows are addressed 1-based here, but EndAdd takes index - 1; for example, with the
         // third point selected the calls are SetRowSelected(3, true, true) and EndAdd(2), and
         // with none selected they are (-1, false, true) and EndAdd(-1).
         _dialogRouteDetails.SetRowSelected(index, index > 0, true);
         _dialogRouteDetails.EndAdd(index == -1 ? -1 : index - 1);
         }

      private void ReturnFromContextBC(object sender, MultiChangedEventArgs e)
         {
         // Same exit as context A: clear the selection, then go back to the main menu.
         Deselect();
         Return(); // main menu
         }
         /// <summary>
         /// follow the selected route, or stop following it if it is the route currently being followed.
         /// a newly followed route is started without a specific route point.
         /// </summary>
         /// <param name="sender"></param>
         /// <param name="e"></param>
      private void DoFollowRoute(object sender, MultiChangedEventArgs e)
         {
         VoyageHandler voyage = SharedModuleManager.VoyageHandler;
         SelectionHandler selection = SharedModuleManager.SelectionHandler;
         Guid routeId = selection.SelectedRoute;
         // Pressing follow on the route already being followed stops the voyage instead.
         if (routeId == SharedModuleManager.VoyageHandler.CurrentRouteID)
            {
            voyage.AbortVoyage();
            }
         else
            {
            Route route = SharedModuleManager.RouteHandler.Route(routeId);
            // The route is located on the chart before following starts; if FollowRoute refuses,
            // V126 is shown and the context menu stays open.
            FindRouteOnChart(route);
            if (!voyage.FollowRoute(routeId, Guid.Empty))
               {
               GoSub("V126"); // ok existing error message
               return;
               }
            }
         Deselect();
         Return();
         }
      #endregion		

      private void DoReverseRoute(object sender, MultiChangedEventArgs e)
         {
         // The user stays in the menu after reversing; only a refused reversal moves on, to V126.
         if (!SharedModuleManager.RouteHandler.ReverseRoute(SharedModuleManager.SelectionHandler.SelectedRoute))
            {
            GoSub("V126"); // ok existing error msg
            }
         }

      private void PromptDeleteRoute(object sender, MultiChangedEventArgs e)
         {
         // An empty selection or a route that no longer exists ends the prompt silently, without a
         // message.
         var routeID = SharedModuleManager.SelectionHandler.SelectedRoute;
         if (routeID == Guid.Empty)
            {
            return; // safety check
            }
         var route = SharedModuleManager.RouteHandler.Route(routeID);
         if (route == null)
            {
            return; // safety check
            }
         // The route name fills the translated prompt, and each '|' in that text becomes a line
         // break.
         string msg = string.Format(LT.Get("_deleteRoutePrompt"), route.Name).Replace('|', '\n');
         _ChartPane.ShowMessage(msg, LT.Get("Delete Route"), LT.Get("Ok"), LT.Get("Cancel"), DeleteRouteResponse);
         }

      private void DeleteRouteResponse(object sender, NavMessageResponseEventArgs args)
         {
         // The route ID is read from the selection when the user answers, not when the prompt was
         // shown.
         if (args.Confirmed)
            {
            Guid routeID = SharedModuleManager.SelectionHandler.SelectedRoute;
            // When the route library is open, the deleted row is removed from its grid and the
            // library stays on screen; otherwise the context menu is closed once the route is
            // deleted.
            if (IsDialogOnStack(_dialogRouteLibrary.Key))
               {

               if (SharedModuleManager.RouteHandler.DeleteRoute(routeID, true))
                  {
                  _dialogRouteLibrary.GridDeleteCurrentSelectedRow();
                  UpdateRouteLibraryButtons();
                  Deselect();
                  }
               else
                  {
                  GoSub("V126"); // ok existing error message
                  }
               }
            else   // base it on the route's existance not the route library as before (which was failing if delete when there
                   // were no routes in the library)
               {
               if (SharedModuleManager.RouteHandler.DeleteRoute(routeID, true))
                  {
                  Return();
                  Deselect();
                  }
               else
                  {
                  GoSub("V126"); // ok existing error message
                  }
               }
            }
         }

      private void DoGoToHere(object sender, MultiChangedEventArgs e)
         {
         // The voyage handler is sent to the marker position before the context menu is closed.
         SharedModuleManager.VoyageHandler.GoToPosition(ViewHandler.MarkerPosition);
         ReturnFromContextD(sender, e);
         }

      private void DoCreateWaypointHere(object sender, MultiChangedEventArgs e)
         {
         GlobePoint position = ViewHandler.MarkerPosition;
         // The waypoint gets a generated name and is placed at the marker; the new ID is kept so
         // it can be selected once the menu has closed.
         Guid newId = SharedModuleManager.UserObjectHandler.Create(position, GenerateWaypointName());
         ReturnFromContextD(sender, e);
         // Selection happens after ReturnFromContextD, so the new waypoint stays selected when the
         // details dialog opens.
         SharedModuleManager.SelectionHandler.Select(Guid.Empty, Guid.Empty, newId, true);
         ShowWaypointDetails(null); // null as the new user object is already selected
         }

      private void DoCreateRoute(object sender, MultiChangedEventArgs e)
         {
         // The context menu is closed before the route is created; an empty returned ID means the
         // creation failed.
         ReturnFromContextD(sender, e);
         string name = GenerateRouteName();
         Guid newId = SharedModuleManager.RouteHandler.CreateRoute(name);
         if (newId == Guid.Empty)
            {
            GoSub("V126"); // ok existing error msg
            return;
            }
         // As in DoEditRoute, a new route is marked as being edited by ViewHandler.
         SharedModuleManager.SelectionHandler.EditedBy = ViewHandler;
         }

      private void DoObjectInfo(object sender, MultiChangedEventArgs e)
         {
         // Each press flips the canvas's object-info state, and the new value is also stored
         // through SettingsDispatcher.
         bool objectInfoOn = !Canvas.ObjectInfo;

         SettingsDispatcher.ObjectInfo = objectInfoOn;
         Layer layer = Canvas.GetLayer("Info");
         if (objectInfoOn)
            { // on
            // Turning info on adds a shape showing quick info for the selection's marker position
            // to the "Info" layer; turning it off removes shapes of type ObjectInfoShape from that
            // layer.
            GlobePoint newMarkerPos = SharedModuleManager.SelectionHandler.MarkerPosition;
            ChartObjectInfo info = Canvas.QuickInfo(newMarkerPos, true);
            layer.Add(new ObjectInfoShape(Canvas, newMarkerPos, info, 21, 23));
            }
         else
            {
            layer.Remove(typeof(ObjectInfoShape));
            }
         // The redraw runs in both cases, so the change shows at once.
         Canvas.Redraw();
         }

      private string TideDialogTitle(string name)
         {
         // Builds a title such as "Tide: " followed by the name, with the translated word for
         // Tide.
         return string.Format("{0}: {1}", LT.Get("Tide"), name);
         }
      }
   }
