/*
 * Part of the chart controller that wires dialog menus to their handlers, runs the AIS list,
 * message and tracking actions, and keeps chart dialogs in step with route, waypoint and track
 * changes. Each Get...MenuDelegates method returns an ArrayList of handlers in a fixed order. Most
 * entries are wrapped in OfflineHandlingMultiChangedEventHandler, and some are also wrapped in
 * ChangeRouteConfirmation. Button handlers read the chosen value from the event template's
 * DomainData. They write it to a shared handler under SharedModuleManager and then repopulate the
 * open dialog. The Update/Remove methods check which dialogs are on the pane's stack and refresh
 * only those, or pop them.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Obdatra.Applications.AbstractChart;
using Torrimex.Obdatra.Applications.Common;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.EventMediator;
using Torrimex.Obdatra.OfflineHandling;
using Torrimex.Toolkit.LanguageTranslation;
using Torrimex.Obdatra.Common;
using Torrimex.Obdatra.Common.UI.ViewComponents;
using Torrimex.Obdatra.Common.UnitConversion;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.Theme;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.Quantities;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.SharedLocalModules.AIS;
using Torrimex.Toolkit.Diagnostics.TraceListenerUtilities;

namespace Torrimex.Obdatra.Applications.Chart
{
    public sealed partial class ChartController : ControllerBase, IChartController
    {
        /// <summary>
        /// Handlers for the tide dialog menu. The first entry is a plain handler. The others pass
        /// through OfflineHandlingMultiChangedEventHandler. The date-selection entry is the only
        /// one built without the second argument, which the rest pass as true.
        /// </summary>
        private ArrayList GetTideInfoMenuDelegates()
        {
            // The array order is kept as-is in the returned ArrayList. Inserting or reordering
            // entries changes which handler sits at each index.
            Delegate[] delegateArray =
                        {// buttons dialog
                        new MultiChangedEventHandler(ReturnTideDialog),
                        new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(DoTideToday), true).EventHandler,
                        new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(DoTideNextDay), true).EventHandler,
                        new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(DoTidePrevDay), true).EventHandler,
                        new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(DoTideSelectDate)).EventHandler,
                        new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(DoSelectTideUtcOrLocal), true).EventHandler};

            return new ArrayList(delegateArray);
        }

        /// <summary>
        /// Object info dialog menu: the return handler, wrapped without the true flag, then the
        /// photo handler, wrapped with it.
        /// </summary>
        private ArrayList GetObjectInfoMenuDelegates()
        {
            Delegate[] delegateArray =
            {
            new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(ReturnObjectInfoDialog)).EventHandler,
            new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(DoShowPhotos), true).EventHandler
            };
            return new ArrayList(delegateArray);
        }

        /// <summary>
        /// AIS details menu: return, clear tracking history and tracking-history toggle. All three
        /// are offline-wrapped, and only the last two pass true.
        /// </summary>
        private ArrayList GetAISDetailsMenuDelegates()
        {
            Delegate[] delegateArray =
            {
            new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(ReturnAISDetailsDialog)).EventHandler,
            new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(DoClearTrackingHistory), true).EventHandler,
            new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(DoTrackingHistoryOn), true).EventHandler
            };
            return new ArrayList(delegateArray);
        }

        /// <summary>
        /// Single-entry list for the AIS message details dialog. It reuses ReturnAISDetailsDialog,
        /// the same return handler as the AIS details menu.
        /// </summary>
        private ArrayList GetAISMsgDetailsMenuDelegates()
        {
            Delegate[] delegateArray =
            {
             new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(ReturnAISDetailsDialog)).EventHandler
            };
            return new ArrayList(delegateArray);
        }

        /// <summary>
        /// AIS safety-message list menu. Every entry, including the return handler, is
        /// offline-wrapped with the true flag.
        /// </summary>
        private ArrayList GetAISMessagesListMenuDelegates()
        {
            Delegate[] delegateArray =
            {
            new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(ReturnAISMessagesListDialog), true).EventHandler,
            new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(DoMessagesSortBy), true).EventHandler,
            new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(DoMessagesClear), true).EventHandler,
            new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(DoAISMsgDetails), true).EventHandler,
            new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(DoAISMsgFindOnChart), true).EventHandler
            };
            return new ArrayList(delegateArray);
        }

        /// <summary>
        /// AIS target list menu: return, object details, sort and find-on-chart, each
        /// offline-wrapped with true.
        /// </summary>
        private ArrayList GetAISListMenuDelegates()
        {
            Delegate[] delegateArray =
            {
            new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(ReturnAISListDialog), true).EventHandler,
             new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(DoAISObjectDetails), true).EventHandler,
             new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(DoSortBy), true).EventHandler,
            new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(DoAISFindObjectOnChart), true).EventHandler
            };
            return new ArrayList(delegateArray);
        }

        /// <summary>
        /// Clears stored history only for the AIS source the handler currently has selected.
        /// </summary>
        private void DoClearTrackingHistory(object sender, MultiChangedEventArgs e)
        {
            SharedModuleManager.AISHandler.ClearHistoryForSelectedAISSource();
        }
        private void DoTrackingHistoryOn(object sender, MultiChangedEventArgs e)
        {
            // True only when DomainData is exactly "On". The same value drives both the button's
            // visual state and the handler's TrackingHistoryOn, so the two stay in agreement.
            bool on = this.State(sender, e);
            MultiButton trackingHistoryButton = sender as MultiButton;
            MultiButton.SetOnOff(trackingHistoryButton, on);
            SharedModuleManager.AISHandler.TrackingHistoryOn = on;
        }
        private void DoMessagesSortBy(object sender, MultiChangedEventArgs e)
        {
            AISHandler ah = SharedModuleManager.AISHandler;
            // DomainData must be a member name of AISMessageSort, or Enum.Parse throws. After the
            // sort is stored, the list is rebuilt from the newly sorted strings with the current
            // selection key passed back in.
            ah.SafetyMessagesListSortBy = (AISMessageSort)Enum.Parse(typeof(AISMessageSort), e.EventTemplate.DomainData);
            _dialogAISMessagesList.UpdateAISList(ah.GetSortedAISMessagesStrings(), ah.SelectedAISMsgKey);
        }
        private void DoMessagesClear(object sender, MultiChangedEventArgs e)
        {
            AISHandler ah = SharedModuleManager.AISHandler;
            // Messages are cleared first, so the refresh that follows shows the emptied list.
            ah.ClearMessages();
            _dialogAISMessagesList.UpdateAISList(ah.GetSortedAISMessagesStrings(), ah.SelectedAISMsgKey);
        }
        private void DoSortBy(object sender, MultiChangedEventArgs e)
        {
            AISHandler ah = SharedModuleManager.AISHandler;
            // Same pattern as DoMessagesSortBy, but for the AIS target list. DomainData must name
            // an AISDataSort member.
            ah.ShipListSortBy = (AISDataSort)Enum.Parse(typeof(AISDataSort), e.EventTemplate.DomainData);
            _dialogAISList.UpdateAISList(ah.GetSortedAISSourcesStrings(), ah.SelectedAISSourceKey);
        }

        private void DoAISFindObjectOnChart(object sender, MultiChangedEventArgs e)
        {
            AISHandler ah = SharedModuleManager.AISHandler;
            // Acts only when AIS is enabled, a source is selected and at least one object exists.
            // Otherwise the click does nothing and the dialog stays open.
            if (ah.Enabled && !string.IsNullOrEmpty(ah.SelectedAISSourceKey) && ah.AISObjectsCount > 0)
            {
                AISRemoteShipInfo si = ah.Find(ah.SelectedAISSourceKey);
                // A source without a known position is skipped, because Position.Value is read
                // below.
                if (si != null && si.Position != null)
                {
                    CanvasSetting.ShowBoat = false; // turn off vessel display
                    Canvas.Center = si.Position.Value;  // Move to vessel position
                    // Closes the top dialog only after the chart has been re-centred on the
                    // target.
                    ReturnDialog();
                }
            }
        }

        /// <summary>
        /// Route details menu. The last entry nests handlers: ChangeRouteConfirmation wraps
        /// DoFollowNow, and the confirmation's EventHandler is then wrapped by the offline handler.
        /// A click therefore passes the offline wrapper first, then the confirmation, before
        /// DoFollowNow runs.
        /// </summary>
        private ArrayList GetRouteDetailsMenuDelegates()
        {
            Delegate[] delegateArray =
                        {
                        new MultiChangedEventHandler(ReturnFromRouteDetails),
                        new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(DoRemoveRoutePoint), true).EventHandler,
                        new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(DoAddWaypointToRouteDetails), true).EventHandler,
                        new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(DoMoveWaypointUp), true).EventHandler,
                        new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(DoMoveWaypointDown), true).EventHandler,
                        new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(DoDialogShowRoutePointDetails), true).EventHandler,
                        new OfflineHandlingMultiChangedEventHandler(new ChangeRouteConfirmation(this,new MultiChangedEventHandler(DoFollowNow)).EventHandler, true).EventHandler};

            return new ArrayList(delegateArray);
        }

        /// <summary>
        /// Select-route dialog: cancel and close, both as plain handlers with no offline wrapping.
        /// </summary>
        private ArrayList GetSelectRouteMenuDelegates()
        {
            Delegate[] delegateArray =
                        {
                        new MultiChangedEventHandler(DoCancelSelectRouteDialog),
                        new MultiChangedEventHandler(DoCloseSelectRouteDialog)};

            return new ArrayList(delegateArray);
        }

        /// <summary>
        /// Chart overlays menu: a plain return handler followed by the offline-wrapped overlay
        /// toggle.
        /// </summary>
        private ArrayList GetChartOverlaysMenuDelegates()
        {
            Delegate[] delegateArray =
            {
            // buttons dialog
            new MultiChangedEventHandler(ReturnChartOverlaysDialog),
            new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(DoEnableOverlay), true).EventHandler
            };

            return new ArrayList(delegateArray);
        }

        /// <summary>
        /// Select-waypoint dialog. Cancel is a plain handler, while close is offline-wrapped with
        /// true.
        /// </summary>
        private ArrayList GetSelectWaypointMenuDelegates()
        {
            Delegate[] delegateArray =
                        {
                        new MultiChangedEventHandler(DoCancelSelectWaypointDialog),
                        new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(DoCloseSelectWaypointDialog), true).EventHandler};

            return new ArrayList(delegateArray);
        }

        /// <summary>
        /// Route library menu. Its last entry uses the same confirmation-then-DoFollowNow nesting
        /// as the route details menu.
        /// </summary>
        private ArrayList GetRouteLibraryMenuDelegates()
        {
            Delegate[] delegateArray =
                        {// buttons dialog
                        new MultiChangedEventHandler(ReturnFromRouteLibrary),
                        new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(DoRouteDetailsFromRouteLibrary), true).EventHandler,
                        new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(PromptDeleteRoute), true).EventHandler,
                        new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(DoCopyRoute), true).EventHandler,
                        new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(DoDisplayRoute), true).EventHandler,
                        new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(DoEditOnChart), true).EventHandler,
                        new OfflineHandlingMultiChangedEventHandler(new ChangeRouteConfirmation(this,new MultiChangedEventHandler(DoFollowNow)).EventHandler, true).EventHandler};

            return new ArrayList(delegateArray);
        }

        /// <summary>
        /// Track library menu. It starts with the generic ReturnDialog rather than a
        /// library-specific return handler.
        /// </summary>
        private ArrayList GetTrackLibraryMenuDelegates()
        {
            Delegate[] delegateArray =
            {
            // buttons dialog
            new MultiChangedEventHandler(ReturnDialog),
            new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(DoDisplayTrack), true).EventHandler,
            new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(DoRenameTrack), true).EventHandler,
            new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(DoShowTrackDirection), true).EventHandler,
            new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(PromptDeleteTrack), true).EventHandler,
            new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(DoStartNewTrack), true).EventHandler
            };

            return new ArrayList(delegateArray);
        }

        /// <summary>
        /// Waypoint details menu: a plain return handler, then five offline-wrapped actions.
        /// </summary>
        private ArrayList GetWaypointDetailsMenuDelegates()
        {
            Delegate[] delegateArray =
                        {
                        new MultiChangedEventHandler(ReturnFromWaypointDetails),
                        new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(DoDisplayWaypointFromDetailsDialog), true).EventHandler,
                        new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(DoDisplayNameOnChart), true).EventHandler,
                        new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(DoDisplayDepthAndTemperatureOnChart), true).EventHandler,
                        new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(DoFindWaypointFromDetailsDialog), true).EventHandler,
                        new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(DoShowRoutesSharingWaypoint), true).EventHandler
            };

            return new ArrayList(delegateArray);
        }

        /// <summary>
        /// Waypoint library menu. The goto entry is wrapped in ChangeRouteConfirmation before the
        /// offline wrapper, like the follow-route entries.
        /// </summary>
        private ArrayList GetWaypointLibraryMenuDelegates()
        {
            Delegate[] delegateArray =
                        {
                        new MultiChangedEventHandler(ReturnFromWaypointLibrary),
                        new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(DoWaypointDetails), true).EventHandler,
                        new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(PromptDeleteWaypoint), true).EventHandler,
                        new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(DoDisplayWaypointFromLibrary), true).EventHandler,
                        new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(DoFindWaypointFromLibrary), true).EventHandler,
                        new OfflineHandlingMultiChangedEventHandler(new ChangeRouteConfirmation(this, new MultiChangedEventHandler(DoGotoWaypointFromLibrary)).EventHandler, true).EventHandler,
                        new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(DoAddWaypointToTheLibrary), true).EventHandler};

            return new ArrayList(delegateArray);
        }

        /// <summary>
        /// Photos dialog has only a return handler.
        /// </summary>
        private ArrayList GetReturnPhotosDelegates()
        {
            Delegate[] delegateArray =
            {
            // buttons dialog
            new MultiChangedEventHandler(ReturnPhotosDialog)};
            return new ArrayList(delegateArray);
        }

        private byte gainAuto = 50;

        /// <summary>
        /// Loader instance created with the controller itself.
        /// </summary>
        private RadarLocalSettingsLoader _RadarSettingsLoader = new RadarLocalSettingsLoader();
        #region Constructor
        /// <summary>
        /// Constructor for ChartController
        /// </summary>
        /// <param name="pane">Reference to the ChartPaneForm class</param>
        /// <param name="app">Reference to the ChartApp class</param>
        public ChartController(ChartPaneForm pane, ChartApp app)
        {
            // The same pane is stored in both _pane and _ChartPane. The properties below read
            // _ChartPane.
            _pane = pane;
            _ChartPane = pane;
            // Gives the pane a back-reference to this controller before any events are wired.
            _ChartPane.Controller = this;
            _ChartPane.DateSelected += new DateSelectedDelegate(_PaneLocal_DateSelected);

            _AppLocal = app;
            // Registers this controller with the event mediator. The second argument is passed as
            // true.
            EventMediatorFacade.Subscribe(this, true);
        }
        #endregion Constructor

        #region Properties
        /// <summary>
        /// Internal read-only access to the pane for other classes in the assembly.
        /// </summary>
        internal ChartPaneForm PaneLocal
        {
            get { return _ChartPane; }
        }
        private IChartSettings SettingsDispatcher
        {
            // Looked up on every access using the canvas's current SettingsID, so it follows
            // whichever settings the canvas holds at that moment.
            get { return SharedModuleManager.ChartHandler.Dispatcher(Canvas.SettingsID); }
        }

        private IChartSettings CanvasSetting
        {
            // Settings object held by the canvas itself, unlike SettingsDispatcher, which goes
            // through the chart handler.
            get { return Canvas.Settings; }
        }

        private ChartViewHandler ViewHandler
        {
            // Cast to ChartViewHandler. It throws InvalidCastException if the canvas holds another
            // view handler type.
            get { return (ChartViewHandler)Canvas.ViewHandler; }
        }

        private InteractionHandler InteractionHandler
        {
            // Resolved through ViewHandler on each read, so it reflects the interaction handler
            // active at call time.
            get { return ViewHandler.CurrentInteractionHandler; }
        }

        private ChartCanvas Canvas
        {
            // Reached through the pane's canvas container on every call and never cached.
            get { return _ChartPane.CanvasContainer.Canvas; }
        }

        private ChartUIMediator UIMediator
        {
            get { return _AppLocal.UIMediator; }
        }
        #endregion Properties


        #region Private Methods
        /// <summary>
        /// Returns the translated "Yes" or "No" text for table cells.
        /// </summary>
        private string YesNo(bool val)
        {
            return LT.Get(val ? "Yes" : "No");
        }


        #region State
        private bool State(object sender, MultiChangedEventArgs e)
        {
            // Any DomainData other than the exact string "On", including "on" or an empty string,
            // reads as off.
            return e.EventTemplate.DomainData == "On";
        }

        private Enum State(object sender, MultiChangedEventArgs e, Type enumType)
        {
            // Parses DomainData as a member name of enumType. An unknown name makes Enum.Parse
            // throw ArgumentException.
            return (Enum)Enum.Parse(enumType, e.EventTemplate.DomainData);
        }

        private Enum StateRadioButtons(object sender, MultiChangedEventArgs e, Type enumType)
        {
            // Radio buttons carry their value in the SettingID rather than in DomainData. The
            // value is the text after the first dot, so "Mode.Night" yields "Night". With no dot,
            // IndexOf gives -1, index becomes 0, and the whole ID is parsed.
            string settingID = ((MultiButton)sender).SettingID;
            int index = settingID.IndexOf('.') + 1;
            string valueName = settingID.Substring(index);

            return (Enum)Enum.Parse(enumType, valueName);
        }

        private void InitRadioButtons(string radioGroup, Enum val)
        {
            // Fetches every button whose SettingID matches the group name followed by a backslash
            // and a dot.
            MultiButton[] buttons = _ChartPane.ApplicationMenu.GetButtonsBySettingID(radioGroup + @"\.");

            foreach (MultiButton button in buttons)
            {
                string settingID = button.SettingID;
                int index = settingID.IndexOf('.') + 1;
                string valueName = settingID.Substring(index);

                // Compares the enum's name with the suffix after the first dot. Exactly the
                // matching buttons are switched on and the rest off, so a value that matches no
                // button leaves the whole group off.
                bool on = val.ToString() == valueName;
                MultiButton.SetOnOff(button, on);
            }
            // Notification happens once, after all buttons in the group have been set.
            SharedModuleManager.UIModeHandler.SetPaneModeAndNotify();
        }

        #endregion State

        #region Init
        /// <summary>
        /// Passes the enum's member name on to the string overload, so the button is set by value
        /// name.
        /// </summary>
        private void Init(string buttonName, Enum setting)
        {
            Init(buttonName, setting.ToString());
        }

        /// <summary>
        /// Bool overloads switch a button on or off. String overloads set its value. Both look the
        /// button up by name in the pane's application menu.
        /// </summary>
        private void Init(string buttonName, bool setting)
        {
            MultiButton b = _ChartPane.ApplicationMenu.GetButton(buttonName);
            MultiButton.SetOnOff(b, setting);
        }

        private void Init(string buttonName, string setting)
        {
            MultiButton b = _ChartPane.ApplicationMenu.GetButton(buttonName);
            MultiButton.SetValue(b, setting);
        }

        /// <summary>
        /// Looks the button up inside the named panel rather than across the whole menu.
        /// </summary>
        private void Init(string panelName, string buttonName, string setting)
        {
            MultiButton b = _ChartPane.ApplicationMenu.GetButton(panelName, buttonName);
            MultiButton.SetValue(b, setting);
        }

        private void Init(string panelName, string buttonName, bool setting)
        {
            MultiButton b = _ChartPane.ApplicationMenu.GetButton(panelName, buttonName);
            MultiButton.SetOnOff(b, setting);
        }

        /// <summary>
        /// Dialog overloads search the dialog's own menu instead of the pane's application menu.
        /// </summary>
        private void Init(NavDialog dlg, string buttonName, string setting)
        {
            MultiButton b = dlg.DialogMenu.GetButton(buttonName);
            MultiButton.SetValue(b, setting);
        }

        private void Init(NavDialog dlg, string buttonName, bool setting)
        {
            MultiButton b = dlg.DialogMenu.GetButton(buttonName);
            MultiButton.SetOnOff(b, setting);
        }

        private bool IsToggleButtonOn(NavDialog dlg, string buttonName)
        {
            MultiButton b = dlg.DialogMenu.GetButton(buttonName);
            // On means the first child is selected. Any other selected index, including a negative
            // one, reads as off.
            return (b.CurrentSelectedChildIndex == 0);  // the first child is always the "on" state.
        }

        #endregion Init

        #region Route Management

        /// <summary>
        /// Single-route form of UpdateMultiRouteDialog.
        /// </summary>
        public void UpdateRouteDialog(Guid routeID)
        {
            this.UpdateMultiRouteDialog(new Guid[] { routeID });
        }

        public void RemoveRouteDialog(Guid routeID)
        {
            // Does nothing unless route details is open and showing the route being removed.
            if (_ChartPane.IsDialogOnStack(_dialogRouteDetails.Key))
            {
                if (_dialogRouteDetails.ID == routeID)   // routeID was the displayed route to delete
                {
                    // The title is read before the dialog is closed, because it is needed for the
                    // message afterwards.
                    string title = _dialogRouteDetails.GridTextBoxContent;
                    // Pops dialogs stacked above route details until it is on top. The following
                    // ReturnDialog then closes route details itself.
                    while (!_ChartPane.IsDialogOnTop(_dialogRouteDetails.Key))
                        ReturnDialog();
                    ReturnDialog();
                    // '|' in the translated text becomes a line break. Placeholder {0} receives
                    // the route title.
                    string routeDeleted = LT.Get("_routeDeleted").Replace('|', '\n');
                    _ChartPane.ShowMessageReturn(String.Format(routeDeleted, title), LT.Get("Route Details"));
                }
            }
        }

        public void UpdateMultiRouteDialog(Guid[] routeIDs)
        {
            // Each dialog is refreshed only while on the stack, so closed dialogs are not
            // populated.
            if (IsDialogOnStack("_dialogRouteLibrary"))
            {
                PopulateRouteLibDialog(_dialogRouteLibrary);
                UpdateRouteLibraryButtons();
            }

            if (IsDialogOnStack("_dialogSelectRoute"))
            {
                PopulateRouteLibDialog(_dialogSelectRoute);
            }


            if (IsDialogOnStack("_dialogRouteDetails"))
            {
                // Route details is repopulated only when the shown route is among routeIDs. The
                // loop stops at the first match, so duplicate IDs cause just one refresh.
                Route currentRoute = GetSelectedRoute();
                if (currentRoute != null)
                {
                    foreach (Guid id in routeIDs)
                    {
                        // if the current id is updated - update the route details dialog
                        if (id == currentRoute.ID)
                        {
                            PopulateRouteDetails(currentRoute);
                            UpdateRouteDetailsButtons();
                            break;
                        }
                    }
                }
            }

        }

        private string[] RowFromRoute(Guid id, GlobePoint vesselPos)
        {
            // The route is looked up by id from the shared route handler.
            Route r = SharedModuleManager.RouteHandler.Route(id);


            Distance d = r.TotalDistance();
            // Estimated time at the configured cruising speed. For example, a 20 nm route at 5
            // knots gives a 4-hour duration.
            Duration duration = d / SharedModuleManager.NavSettingsHandler.CruisingSpeed;

            // Column order: displayed (Yes/No), name, point count, total distance, duration.
            // DistFmt chooses the format from the metre value, which is then formatted by the
            // nautical provider.
            string[] rowContents = {YesNo (r.Display),
                                       r.Name,
                                       r.Count.ToString(),
                                       String.Format (NauticalFormatProvider.Instance, NauticalFormatProvider.DistFmt(d.InMeters), d.InMeters),
                                       duration.ToShortString () };
            return rowContents;
        }

        #endregion

        #region User Object Management

        /// Interface handlers

        public void UpdateUserObjectDialog(Guid wpid)
        {
            // Single-waypoint form of UpdateMultiUserObjectDialog.
            this.UpdateMultiUserObjectDialog(new Guid[] { wpid });
        }

        public void RemoveUserObjectDialog(Guid wpid)
        {
            // Same pop-then-notify sequence as RemoveRouteDialog, applied to the waypoint details
            // dialog.
            if (_ChartPane.IsDialogOnStack(_dialogWaypointDetails.Key))
            {
                if (_dialogWaypointDetails.ID == wpid)   // wpid was the displayed waypoint to delete
                {
                    // The label is captured while the dialog is still open, for use in the message
                    // after it closes.
                    string label = _dialogWaypointDetails.TextBox1Content;
                    while (!_ChartPane.IsDialogOnTop(_dialogWaypointDetails.Key))
                        ReturnDialog();
                    ReturnDialog();
                    string waypointDeleted = LT.Get("_waypointDeleted").Replace('|', '\n');
                    _ChartPane.ShowMessageReturn(String.Format(waypointDeleted, label),
                                      LT.Get("Waypoint Details"));
                }
            }
        }

        /// <summary>
        /// Refreshes every open dialog that may show the changed user objects.
        /// </summary>
        public void UpdateMultiUserObjectDialog(Guid[] uoids)
        {
            if (IsDialogOnStack("_dialogWaypointLibrary"))
            {
                PopulateWaypointLibDialog(_dialogWaypointLibrary);
                UpdateWaypointLibraryButtons();
            }

            if (IsDialogOnStack("_dialogSelectWaypoint"))
            {
                PopulateWaypointLibDialog(_dialogSelectWaypoint);
            }

            if (IsDialogOnStack("_dialogRouteDetails"))
            {
                Route currentRoute = GetSelectedRoute();
                if (currentRoute != null)
                {
                    // Route details is refreshed only if one of its points links to a changed
                    // waypoint. Guid.Empty marks an unlinked point and is never matched. The loop
                    // stops at the first hit.
                    for (int i = 0; i < currentRoute.Count; i++)
                    {
                        RoutePoint rp = currentRoute.Point(i);

                        // if there is a linked waypoint that is updated - update the route details dialog
                        if (rp.WaypointID != Guid.Empty && Array.IndexOf(uoids, rp.WaypointID) != -1)
                        {
                            PopulateRouteDetails(currentRoute);
                            UpdateRouteDetailsButtons();
                            break;
                        }
                    }
                }
            }

            if (IsDialogOnStack("_dialogWaypointDetails"))
            {
                // The waypoint details dialog is repopulated whenever it is open, whether or not
                // its waypoint is among uoids.
                UserObject current = GetSelectedUserObject(false);
                if (current != null)
                {
                    PopulateWaypointDetails(current);
                }
            }

        }

        #endregion

        #region Track Management


        /// <summary>
        /// Refreshes the track library list and buttons only while that dialog is on the stack.
        /// </summary>
        public void UpdateTrackDialog(Guid id)
        {
            if (IsDialogOnStack("_dialogTrackLibrary"))
            {
                PopulateTrackLibDialog(_dialogTrackLibrary);
                UpdateTrackLibraryButtons();
            }

        }

        public void UpdateMultiTrackDialog(Guid[] ids)
        {
        }

        private string[] RowFromTrack(Guid id)
        {
            // The track is looked up by id from the shared track handler.
            TrackLocal track = SharedModuleManager.TrackHandler.Track(id); ;
            Distance d = track.TotalDistance;

            // Columns here are displayed, name, distance, point count and show-direction. Distance
            // comes before count, the reverse of the route rows.
            string[] rowContents = { YesNo(track.Display),
                                     track.Name,
                                     String.Format (NauticalFormatProvider.Instance, NauticalFormatProvider.DistFmt(d.InMeters), d.InMeters),
                                     track.TotalCount.ToString(),
                                     YesNo(track.ShowDirection ) };
            return rowContents;
        }

        #endregion

        #endregion Private Methods
    }
}
