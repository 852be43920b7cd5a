/*
 * Drives the chart pane's soft-key menu panels for routes, waypoints, distance readouts, context
 * menus and radar overlay settings. Most handlers switch panels through GoSub, then fill that
 * panel's buttons and labels from canvas settings, shared-module state and translated text. Route
 * and context-menu code reads and writes the shared selection and voyage handlers. The
 * adjust-radar path runs in a fixed order: AdjustRadarInit loads the working and preserved gain,
 * sea and rain fields, then the Set*Button methods render those fields. DisableRadarOverlay
 * latches through _RadarOverlayDisabled, so its body runs once until that flag is reset.
 */
using System;
using Torrimex.Obdatra.Geo;
using Torrimex.Toolkit.LanguageTranslation;
using Torrimex.Obdatra.Applications.Common;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.VoyageControl;
using Torrimex.Obdatra.Common.UnitConversion;
using Torrimex.Obdatra.Applications.AbstractChart;

using System.Windows.Forms;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Toolkit.ExceptionManagement;
using Torrimex.Obdatra.Configuration;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.Common;
using System.Configuration;

namespace Torrimex.Obdatra.Applications.Chart
{
    public sealed partial class ChartController : ControllerBase, IChartController
	{
        #region Panel-GO functions

        /// <summary>
        /// Opens the route-edit context panel with waypoint editing in Normal mode. The selection
        /// is cleared before the radio buttons are initialised, so the panel starts with no route
        /// point or waypoint selected, and the caller's snap choice is applied last.
        /// </summary>
        public void GoToEditRouteContextPanel(bool snap)
        {
            GoSub("V108");

            // prevent false delete
            SharedModuleManager.SelectionHandler.SelectedRoutePoint = System.Guid.Empty;
            SharedModuleManager.SelectionHandler.SelectedWaypoint = System.Guid.Empty;

            InitRadioButtons("WaypointEditMode", WaypointEditMode.Normal);

            SetSnap(snap);
        }

        /// <summary>
        /// Asks the user to confirm a man-overboard mark at the given position. The position is
        /// captured by the response delegate, so MOB runs later, only when the dialog reports
        /// Confirmed; Cancel leaves everything unchanged.
        /// </summary>
        public void MOBConfirmedConfirmation(GlobePoint pos)
        {
            string prompt = LT.Get("_textConfirmMOB");

            PaneLocal.ShowMessage(prompt, LT.Get("_dialogTitleMOB"), LT.Get("Ok"), LT.Get("Cancel"),
                delegate(object sender, NavMessageResponseEventArgs e)
            {
                if (e.Confirmed)
                {
                    SharedModuleManager.UserObjectHandler.MOB(pos);
                }
            });
        }

        /// <summary>
        /// Fills the distance panel's range and time labels. The translation key depends on
        /// cumulative: true uses "_panelTextDistance_RangeSum", false uses
        /// "_panelTextDistance_Range". Each translated title has '|' turned into a line break and
        /// the formatted value appended.
        /// </summary>
        public void SetRange(Distance range, bool cumulative)
        {
            string rangeText;
            string timeText;

            string title = cumulative ? "_panelTextDistance_RangeSum" : "_panelTextDistance_Range";
            Speed speed = SharedModuleManager.NavSettingsHandler.CruisingSpeed;
            title = LT.Get(title);
            double val = range.InMeters;
            // DistFmt picks a format string from the distance in metres, and that format is then
            // applied to the same value through NauticalFormatProvider.
            rangeText = String.Format(NauticalFormatProvider.Instance, NauticalFormatProvider.DistFmt(val), val);
            // Time at cruising speed is found by dividing the range by the cruising speed read
            // from the navigation settings.
            timeText = (range / speed).ToShortString();
            _ChartPane.ApplicationMenu.GetControl("DistancePanel", "lblRangeText").Text = title.Replace('|', '\n') + rangeText;

            // The speed used for the time estimate goes into the caption, so the user can see
            // which speed the time is based on.
            title = LT.Get("_panelTextDistance_TimeAtCruisingSpeed").Replace('|', '\n') + String.Format(NauticalFormatProvider.Instance, " {0:ns.Speed.+u[0.0]}:\n", speed.InMetersPerSecond);
            _ChartPane.ApplicationMenu.GetControl("DistancePanel", "lblTimeAtCruisingSpeedText").Text = title + timeText;
        }

        /// <summary>
        /// Writes the bearing-to label: the angle is passed through To360 first, then formatted by
        /// BearingString behind the translated caption.
        /// </summary>
        public void SetBearingTo(Angle bearingTo)
        {
            bearingTo.To360();
            _ChartPane.ApplicationMenu.GetControl("DistancePanel", "lblBearingToText").Text =
                LT.Get("_panelTextDistance_BearingTo").Replace('|', '\n') + BearingString(bearingTo);
        }

        /// <summary>
        /// Same as SetBearingTo, but for the bearing-from label.
        /// </summary>
        public void SetBearingFrom(Angle bearingFrom)
        {
            bearingFrom.To360();
            _ChartPane.ApplicationMenu.GetControl("DistancePanel", "lblBearingFromText").Text =
                LT.Get("_panelTextDistance_BearingFrom").Replace('|', '\n') + BearingString(bearingFrom);
        }

		private void GoToGoToPanel(object sender, MultiChangedEventArgs e)
		{
            GoToGoToPanel();
        }

        private void GoToWRTPanel(object sender, MultiChangedEventArgs e)
        {
            GoToWRTPanel();
        }

        /// <summary>
        /// Opens the settings panel and sets each toggle button from its canvas setting, so the
        /// buttons show the current values when the panel appears.
        /// </summary>
        private void GoToSettingsPanel(object sender, MultiChangedEventArgs e)
        {
            GoSub("V104");
            Init("btnVesselOffset", CanvasSetting.VesselOffset);
            Init("btnChartOrientation", CanvasSetting.Orientation);
            Init("btnGuardZone", CanvasSetting.GuardZone);
            Init("btnShowPredictor", CanvasSetting.PredictorLine);
            Init("btnBoatSymbol", CanvasSetting.VesselGraphics);
        }

        /// <summary>
        /// Opens the chart-detail panel and syncs its four buttons with the matching canvas
        /// settings.
        /// </summary>
        private void GoToChartDetailPanel(object sender, MultiChangedEventArgs e)
        {
            GoSub("V105");
            
            Init("btnChartDetail", CanvasSetting.Detail);
            Init("btnShadeSafeDepths", CanvasSetting.TwoShades);
            Init("btnSafeSoundings", CanvasSetting.SafeSoundings);
            Init("btnLightSectors", CanvasSetting.LightSectorsOn);
        }

        /// <summary>
        /// Opens the create-waypoint panel, switches the canvas to the edit cursor, then has the UI
        /// mode handler set and announce the pane mode.
        /// </summary>
        private void GoToCreateWaypointPanel(object sender, MultiChangedEventArgs e)
        {
            GoSub("V106");
            Canvas.SetCursor(CursorManager.Instance.EditCursor);			
            SharedModuleManager.UIModeHandler.SetPaneModeAndNotify();
        }

        /// <summary>
        /// Creates a shared, editable, deletable and draggable waypoint at the position with a
        /// generated name, then selects the new id so it is highlighted straight away.
        /// </summary>
        public void CreateWaypointAtCursor(GlobePoint pos)
        {
            Guid id = SharedModuleManager.UserObjectHandler.Create(pos, GenerateWaypointName(), null, SpecialUserObject.Waypoint,
                            null, ZoneFlags.None, UserObjectFlags.UserShared | UserObjectFlags.Shared | UserObjectFlags.Editable | UserObjectFlags.Deletable | UserObjectFlags.Draggable,
                            false);
            SharedModuleManager.SelectionHandler.Select(Guid.Empty, Guid.Empty, id, true);
        }

        /// <summary>
        /// The marker position is reset before the route is created. A Guid.Empty result means no
        /// route was created, and the handler moves to panel V126. Any other id makes the view
        /// handler the selection's editor.
        /// </summary>
        private void GoToCreateRoutePanel(object sender, MultiChangedEventArgs e)
        {
            string name = GenerateRouteName();
            ViewHandler.MarkerPosition = GlobePoint.Zero;
            Guid id = SharedModuleManager.RouteHandler.CreateRoute(name);
            if (id == Guid.Empty)
            {
                GoSub("V126");
            }
            else
            {
                SharedModuleManager.SelectionHandler.EditedBy = ViewHandler;
            }		
        }

        /// <summary>
        /// Snapping is on when the snap button's first child (index 0) is selected; any other index
        /// turns it off.
        /// </summary>
        private void GoToEditRoutePanel(object sender, MultiChangedEventArgs e)
        {
            MultiButton btn = _ChartPane.ApplicationMenu.GetButton("btnSnapWaypoints");
            GoToEditRouteContextPanel(btn.CurrentSelectedChildIndex == 0);
        }

        /// <summary>
        /// Opens the go-to-cursor panel and tells the UI mode handler to set and announce the pane
        /// mode.
        /// </summary>
        private void GoToGoToCursorPanel(object sender, MultiChangedEventArgs e)
        { 
            GoSub("V109");            
            SharedModuleManager.UIModeHandler.SetPaneModeAndNotify();
        }

        /// <summary>
        /// Resets every distance-panel label to its bare translated caption, with '|' turned into
        /// line breaks. SetRange, SetBearingTo and SetBearingFrom later overwrite these labels with
        /// caption plus value.
        /// </summary>
        private void GoToDistancePanel(object sender, MultiChangedEventArgs e)
        { 
            GoSub("V122");			
            Init("btnRangeBearing", "From Boat");			
            
            ((Label)_ChartPane.ApplicationMenu.GetControl("lblDistancePanelText")).Text =
                LT.Get("_panelTextDistance_FromBoat").Replace('|','\n');                
            ((Label)_ChartPane.ApplicationMenu.GetControl("lblRangeText")).Text =
                LT.Get("_panelTextDistance_Range").Replace('|', '\n');                
            ((Label)_ChartPane.ApplicationMenu.GetControl("lblBearingToText")).Text =
                LT.Get("_panelTextDistance_BearingTo").Replace('|', '\n');                
            ((Label)_ChartPane.ApplicationMenu.GetControl("lblBearingFromText")).Text =
                LT.Get("_panelTextDistance_BearingFrom").Replace('|', '\n');                            
            ((Label)_ChartPane.ApplicationMenu.GetControl("lblTimeAtCruisingSpeedText")).Text =
                LT.Get("_panelTextDistance_TimeAtCruisingSpeed").Replace('|', '\n');
        }

        /// <summary>
        /// The B context menu's buttons are prepared before the panel is shown, so they never
        /// appear with stale states.
        /// </summary>
        private void GoSubContextB()
        {
            PrepareContextB();
            GoSub("V1B");            
        }

        /// <summary>
        /// Compares the voyage's current route point with the selected route point. When they
        /// match, the follow-from-here and remove-waypoint buttons get false and the warning-zone
        /// button always gets true. If both ids are Guid.Empty they also compare equal, so those
        /// two buttons get false.
        /// </summary>
        public void PrepareContextB()
        {
            VoyageHandler vh = SharedModuleManager.VoyageHandler;
            SelectionHandler sh = SharedModuleManager.SelectionHandler;
            bool isNextRoutePoint = (vh.CurrentRoutePointID == sh.SelectedRoutePoint);
                        
            const string panel = "ContextMenuBPanel";
            SoftKeyMenu menu = _ChartPane.ApplicationMenu;
            SetButtonState(menu.GetButton(panel, "btnFollowRouteFromHere"), !isNextRoutePoint);
            SetButtonState(menu.GetButton(panel, "btnRemoveWaypoint"), !isNextRoutePoint);
            SetButtonState(menu.GetButton(panel, "btnWarningZone"), true);            
        }
        
        /// <summary>
        /// Prepares the C context menu, then goes to it through UIMediator.Replace instead of
        /// GoSub.
        /// </summary>
        private void GoToContextC()
        {            
            PrepareContextC();
            UIMediator.Replace(_ChartPane, "V1C", false);
        }

        private void GoSubContextC()
        {
			PrepareContextC();
            GoSub("V1C");
        }

        /// <summary>
        /// The selected route counts as active when it is the voyage's current route. The follow
        /// button then gets the translation key "Cancel|Follow|Route" rather than "Follow|Route",
        /// and the hide and delete buttons get false.
        /// </summary>
        private void PrepareContextC()
        {
            bool isActive = (SharedModuleManager.VoyageHandler.CurrentRouteID == SharedModuleManager.SelectionHandler.SelectedRoute);
            string follow = isActive ? "Cancel|Follow|Route" : "Follow|Route";

            const string panel = "ContextMenuCPanel";
            SoftKeyMenu menu = _ChartPane.ApplicationMenu;
            menu.GetButton(panel, "btnFollowRoute").Text = LT.Get(follow);
            SetButtonState(menu.GetButton(panel, "btnHideRoute"), !isActive);
            SetButtonState(menu.GetButton(panel, "btnDeleteRoute"), !isActive);
        }

        /// <summary>
        /// Formats a bearing in degrees through NauticalFormatProvider's custom bearing format.
        /// </summary>
        private string BearingString(Angle b)
        {
            return String.Format(NauticalFormatProvider.Instance,
                                 "{0:ns.Bearing.Var.Pos+u[000]}", b.InDeg);
        }

        /// <summary>
        /// Opens the overlays panel and syncs its toggles from canvas settings. Radar buttons are
        /// updated in this order: availability, then value (passing revertToOff true, which can
        /// switch the overlay off), then the settings button.
        /// </summary>
        private void GoToOverlaysPanel(object sender, MultiChangedEventArgs e)
        {
            GoSub("V116");
            Init("btnPhotoOverlay", CanvasSetting.PhotoOverlay); 
            Init("btnTidalFlowCurrents", CanvasSetting.TidesCurrents);
            Init("btnPortsMarinas", CanvasSetting.PortsMarinas);
            Init("btnRoads", CanvasSetting.RoadsPOI);

            SetRadarOverlayButtonState();
            SetRadarOverlayButtonValue(true);
            SetRadarOverlaySettingsButtonState();

            // When the user prefers the radar overlay but the voyage has no reliable heading, a
            // dialog with only a Close button explains why.
            if (Canvas.RadarOverlayPreference && !SharedModuleManager.VoyageHandler.HasReliableHeading())
            {
                _pane.ShowMessage(LT.Get("Heading is not available").Replace('|', '\n'),
                                  LT.Get("No heading"), LT.Get("Close"), string.Empty);
            }
        }

        /// <summary>
        /// Enables the adjust-radar button only while IsRadarOverlayActive holds. That call can
        /// also update Canvas.RadarOverlayActive.
        /// </summary>
        private void SetRadarAdjustButtonState()
        {
            bool isRadarActive = IsRadarOverlayActive();
            MultiButton mbtn = _ChartPane.ApplicationMenu.GetButton("RadarSettingsPanel", "btnGoToAdjustRadarPanel");
            SetButtonState(mbtn, isRadarActive);
        }

        /// <summary>
        /// Radar counts as available for any status except FAILED_TO_POWER_UP and
        /// RADAR_NOT_AVAILABLE. The button is updated only when the overlays panel has it.
        /// </summary>
        private void SetRadarOverlayButtonState()
        {
            RadarStatusEnum radarStatus = SharedModuleManager.RadarHandler.Status;
            bool radarAvailable = (radarStatus != RadarStatusEnum.FAILED_TO_POWER_UP &&
                             radarStatus != RadarStatusEnum.RADAR_NOT_AVAILABLE);

            MultiButton mbtn = _ChartPane.ApplicationMenu.GetButton("OverlaysPanel", "btnRadarOverlay");
            if (mbtn != null)
            {
                mbtn.State = radarAvailable ? ButtonState.Available : ButtonState.Disabled;
            }
        }

        /// <summary>
        /// With revertToOff set and a radar status other than RADAR_ACTIVE or
        /// RADAR_ACTIVE_NO_WARNINGS, the overlay setting is cleared in both the canvas settings and
        /// the settings dispatcher, and the button is switched off. Otherwise the button mirrors
        /// CanvasSetting.RadarOverlay. When the button is missing, nothing is changed, including
        /// the settings.
        /// </summary>
        private void SetRadarOverlayButtonValue(bool revertToOff)
        {
            MultiButton mbtn = _ChartPane.ApplicationMenu.GetButton("OverlaysPanel", "btnRadarOverlay");
            if (mbtn != null)
            {
                if (revertToOff &&
                    SharedModuleManager.RadarHandler.Status != RadarStatusEnum.RADAR_ACTIVE &&
                    SharedModuleManager.RadarHandler.Status != RadarStatusEnum.RADAR_ACTIVE_NO_WARNINGS)
                {
                    CanvasSetting.RadarOverlay = SettingsDispatcher.RadarOverlay = false;
                    mbtn.SetOff();
                    return;
                }

                mbtn.SetOnOff(CanvasSetting.RadarOverlay);
            }
        }

        /// <summary>
        /// Uses the same availability rule as SetRadarOverlayButtonState, applied to the radar
        /// settings button.
        /// </summary>
        private void SetRadarOverlaySettingsButtonState()
        {
            RadarStatusEnum radarStatus = SharedModuleManager.RadarHandler.Status;
            bool radarAvailable = (radarStatus != RadarStatusEnum.FAILED_TO_POWER_UP &&
                             radarStatus != RadarStatusEnum.RADAR_NOT_AVAILABLE);

            MultiButton mbtn = _ChartPane.ApplicationMenu.GetButton("OverlaysPanel", "btnRadarSettings");
            if (mbtn != null)
            {
                mbtn.State = radarAvailable ? ButtonState.Available : ButtonState.Disabled;
            }
        }

        /// <summary>
        /// Returns true only when the user prefers the overlay and either the test pattern
        /// generator is enabled or heading and position are reliable with status RADAR_ACTIVE.
        /// Example: preference on, reliable fixes, status RADAR_ACTIVE_NO_WARNINGS, test pattern
        /// off gives false.
        /// </summary>
        private bool IsRadarOverlayActive()
        {
            VoyageHandler vh = SharedModuleManager.VoyageHandler;
            bool conditionsMet =
                vh.HasReliableHeading() &&
                vh.HasReliablePosition() &&
				SharedModuleManager.RadarHandler.Status == RadarStatusEnum.RADAR_ACTIVE;

            bool radarActive = (conditionsMet || SharedModuleManager.RadarTestPatternGenerator.Enabled) && Canvas.RadarOverlayPreference;
			// The canvas flag is synced only while the preference is on. With the preference off
			// the method returns false and leaves Canvas.RadarOverlayActive as it was.
			if (Canvas.RadarOverlayPreference && radarActive != Canvas.RadarOverlayActive)
			{
				Canvas.RadarOverlayActive = radarActive;
			}

            return radarActive;
        }

        /// <summary>
        /// MARPA needs the overlay active (with IsRadarOverlayActive's canvas-flag side effect),
        /// the show-targets setting on and radar support for MARPA.
        /// </summary>
        private bool IsMARPAActive()
        {
			return IsRadarOverlayActive() && CanvasSetting.ShowMarpaTargets && SharedModuleManager.RadarHandler.IsMARPASupported;
        }

        /// <summary>
        /// Each MARPA button is enabled or disabled by the same IsMARPAActive result. Missing
        /// buttons are skipped.
        /// </summary>
        private void InitMARPAButtons()
        {
            bool isMARPAActive = IsMARPAActive();

			MultiButton mbtn = _ChartPane.ApplicationMenu.GetButton("RadarSettingsPanel", "btnAcquireMARPATarget");
            if (mbtn != null)
            {
                mbtn.State = isMARPAActive ? ButtonState.Available : ButtonState.Disabled;
            }

            mbtn = _ChartPane.ApplicationMenu.GetButton("ShowMARPADataPanel", "btnShowCPAGraphic");
            if (mbtn != null)
            {
                // The CPA button also shows the stored ShowCPA setting, whether or not it is
                // enabled.
                mbtn.SetOnOff(CanvasSetting.ShowCPA);
                mbtn.State = isMARPAActive ? ButtonState.Available : ButtonState.Disabled;
            }

            mbtn = _ChartPane.ApplicationMenu.GetButton("RadarSettingsPanel", "btnShowMARPADATA");
            if (mbtn != null)
            {
                mbtn.State = isMARPAActive ? ButtonState.Available : ButtonState.Disabled;
            }

            mbtn = _ChartPane.ApplicationMenu.GetButton("RadarSettingsPanel", "btnCancelMARPATarget");
            if (mbtn != null)
            {
                mbtn.State = isMARPAActive ? ButtonState.Available : ButtonState.Disabled;
            }
        }

        private void GoToShowMARPADataPanel(object sender, MultiChangedEventArgs e)
        {
            GoSub("V125");
            InitMARPAButtons();
        }

        private void GoToCancelMARPATargetPanel(object sender, MultiChangedEventArgs e)
        {
            GoSub("V124");
        }

        /// <summary>
        /// Moves a multi-button's selection to the given domain data. A sender that is not a
        /// MultiButton is ignored, and any exception from SetValue is caught and dropped.
        /// </summary>
        private void UpdateButtonSelectedChild(object sender, string domainData)
        {

            try
            {
                MultiButton mb = sender as MultiButton;
                if (mb != null)
                {
                    mb.SetValue(domainData);
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Sets the acquired target type only when the current interaction handler is a
        /// RadarTargetAcquireIH; domain data other than "Normal" or "Storm Centre" sets nothing.
        /// The button's selected child is updated in every case.
        /// </summary>
        private void DoTargetType(object sender, MultiChangedEventArgs e)
        {
            RadarTargetAcquireIH ih = ViewHandler.CurrentInteractionHandler as RadarTargetAcquireIH;
            if (ih != null)
            {
                switch (e.EventTemplate.DomainData)
                {
                    case "Normal":
                        ih.SetAquiredTargetType(TargetTypeEnum.Normal);
                        break;

                    case "Storm Centre":
                        ih.SetAquiredTargetType(TargetTypeEnum.Storm);
                        break;
                }
            }

            UpdateButtonSelectedChild(sender, e.EventTemplate.DomainData);
        }

        /// <summary>
        /// Stores the CPA choice through the settings dispatcher, then shows or hides CPA at once
        /// if the target-data interaction handler is current.
        /// </summary>
        private void DoDisplayCPA(object sender, MultiChangedEventArgs e)
        {
            bool showCPA = (e.EventTemplate.DomainData == "On") ? true : false;
            SettingsDispatcher.ShowCPA = showCPA;

            RadarTargetDataIH ih = ViewHandler.CurrentInteractionHandler as RadarTargetDataIH;
            if (ih != null)
            {
                if (showCPA) ih.ShowCPA(); else ih.HideCPA();
            }
        }

        /// <summary>
        /// "Off" stores false and always detaches the canvas from the target handler. "On" stores
        /// true but attaches only while status is RADAR_ACTIVE. Any other value changes no setting
        /// and leaves enabled false.
        /// </summary>
        private void DoDisplayMARPATargets(object sender, MultiChangedEventArgs e)
        {
            bool enabled = false;
            switch (e.EventTemplate.DomainData)
            {
                case "Off":
                    SettingsDispatcher.ShowMarpaTargets = false;
                    SharedModuleManager.RadarTargetHandler.DetachCanvas(Canvas);
                    break;

                case "On":
                    enabled = true;
                    SettingsDispatcher.ShowMarpaTargets = true;
                    if(SharedModuleManager.RadarHandler.Status == RadarStatusEnum.RADAR_ACTIVE)
                    {
                        SharedModuleManager.RadarTargetHandler.AttachCanvas(Canvas);
                    }
                    break;
            }

            // Example: "On" while status is RADAR_ACTIVE_NO_WARNINGS stores true but leaves both
            // buttons disabled, because only RADAR_ACTIVE counts here.
            bool isMARPAEnabled = SharedModuleManager.RadarHandler.Status == RadarStatusEnum.RADAR_ACTIVE && enabled;

            MultiButton mbtn = _pane.ApplicationMenu.GetButton("RadarSettingsPanel", "btnCancelMARPATarget");
            if (mbtn != null)
            {
                mbtn.State = isMARPAEnabled ? ButtonState.Available : ButtonState.Disabled;
            }

            mbtn = _pane.ApplicationMenu.GetButton("RadarSettingsPanel", "btnShowMARPADATA");
            if (mbtn != null)
            {
                mbtn.State = isMARPAEnabled ? ButtonState.Available : ButtonState.Disabled;
            }
        }

        /// <summary>
        /// Returns to the adjust-radar panel and reloads its values from the radar handler, so the
        /// panel shows the radar's current state.
        /// </summary>
        private void ReturnFromInstallationPanel(object sender, MultiChangedEventArgs e)
        {
            _pane.ApplicationMenu.SetCurrentPanel("AdjustRadarPanel");
            SetInitAdjustRadarValue();
        }

        /// <summary>
        /// Enables the overlay only when the overlay setting is on and status is RADAR_ACTIVE;
        /// otherwise it disables the overlay. The return value tells the caller which branch ran.
        /// </summary>
        private bool RadarAdjustmentEnable()
        {
            if (CanvasSetting.RadarOverlay && SharedModuleManager.RadarHandler.Status == RadarStatusEnum.RADAR_ACTIVE)
            {
                EnableRadarOverlay();
                return true;
            }
            DisableRadarOverlay();
            return false;
        }

        /// <summary>
        /// Selects the first child whose domain data matches ignoring case; with no match, or no
        /// children, the selection stays unchanged.
        /// </summary>
        private void SetButtonCurrentChild(MultiButton btn, string data)
        {
            if (btn.GetChildren() != null)
            {
                for (int i = 0, n = btn.GetChildren().Count; i < n; i++)
                {
                    if (btn.GetChildAtIndex(i).DomainData.ToLower() == data.ToLower())
                    {
                        btn.CurrentSelectedChildIndex = i;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Loads the working adjust-radar fields and their preserved copies with equal values.
        /// Convert.ToByte returns 0 for a missing app setting and throws for text that is not a
        /// number from 0 to 255.
        /// </summary>
        private void AdjustRadarInit()
        {
            seaAuto = Convert.ToByte(ConfigurationManager.AppSettings["RadarSeaAutoValue"]);
            gainAuto = Convert.ToByte(ConfigurationManager.AppSettings["RadarGainAutoValue"]);

            RadarHandler handler = SharedModuleManager.RadarHandler;
            _FTCLevel = _FTCLevelPreserve = Constants.Conversion.BytesToPercentage(handler.STCRainValue);
            // A set range-rider flag overrides the raw gain or sea mode the radar reports.
            _gainMode = _gainModePreserve = handler.IsGainRangeRiderSet ? GainModeEnum.Range_Rider : (GainModeEnum)handler.GainMode;
            _seaMode = _seaModePreserve = handler.IsSeaRangeRiderSet? SeaModeEnum.Range_Rider : (SeaModeEnum)handler.STCSeaMode;
            // In Auto or Harbour mode the configured auto value is used; any other mode converts
            // the radar's raw byte to a percentage. Example: gain mode Auto gives _gain =
            // gainAuto, whatever GainValue holds.
            _seaClutter = _seaClutterPreserve = _seaMode == SeaModeEnum.Auto ||
                _seaMode == SeaModeEnum.Harbour ? seaAuto : Constants.Conversion.BytesToPercentage(handler.STCSeaValue);
            _gain = _gainPreserve = _gainMode == GainModeEnum.Auto ||
                _gainMode == GainModeEnum.Harbour ? gainAuto : Constants.Conversion.BytesToPercentage(handler.GainValue);

			// Attaches the target canvas here as well, so MARPA targets appear when the panel
			// opens with the radar already active.
			if(CanvasSetting.ShowMarpaTargets && SharedModuleManager.RadarHandler.Status == RadarStatusEnum.RADAR_ACTIVE)
			{
				SharedModuleManager.RadarTargetHandler.AttachCanvas(Canvas);
			}			
        }

        /// <summary>
        /// Shows the preserved gain on the slider. Both Auto and Harbour modes show the translated
        /// "Auto" text; other modes show the slider value with its suffix.
        /// </summary>
        private void SetGainButton()
        {
            MultiButton mbtn = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnGain");
            if (mbtn == null)
            {
                return;
            }

            mbtn.SliderValue = _gainPreserve;
            if (_gainMode == GainModeEnum.Auto || _gainMode == GainModeEnum.Harbour)
            {
                mbtn.AdditionalButtonText = LT.Get("Auto");
            }
            else
            {
                mbtn.AdditionalButtonText = mbtn.SliderValue +
                                            mbtn.SliderSmallTickSuffix;
            }
        }

        /// <summary>
        /// Divides the radar's zero-bearing offset by ten, converts it to an integer and shows it
        /// with a degree symbol, both as the up-down value and as the selected value.
        /// </summary>
        private void SetBearingAlignmentButton()
        {
            MultiButton mbtn = _pane.ApplicationMenu.GetButton("InstallationPanel", "btnBearingAlignment");
            if (mbtn == null)
            {
                return;
            }

            int value = Convert.ToInt32(SharedModuleManager.RadarHandler.ZeroBearingOffset / 10);
            string text = value.ToString() + Constants.Conversion.DegreesSymbol;
            mbtn.UpDownValue = text;
            mbtn.SetValue(text);
        }

        /// <summary>
        /// Turns the preserved gain mode's name into button text, with underscores as spaces; any
        /// name starting with "Auto" becomes plain "Auto". Example: Range_Rider gives "Range
        /// Rider".
        /// </summary>
        private void SetGainModeButton()
        {
            MultiButton mbtn = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnGainMode");
            if (mbtn == null)
            {
                return;
            }

            string value = _gainModePreserve.ToString("G").Replace("_", " ");
            if (value.StartsWith("Auto"))
            {
                value = "Auto";
            }
            mbtn.SetValue(value);
        }

        /// <summary>
        /// Unlike gain, Harbour and Auto each show their own translated mode name rather than a
        /// shared "Auto".
        /// </summary>
        private void SetSeaButton()
        {
            MultiButton mbtn = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnSeaClutter");
            if (mbtn != null)
            {
                mbtn.SliderValue = _seaClutterPreserve;
                if ((_seaMode == SeaModeEnum.Harbour) || (_seaMode == SeaModeEnum.Auto))
                {
                    mbtn.AdditionalButtonText = LT.Get(_seaMode.ToString("G").Replace("_", " "));
                }
                else
                {
                    mbtn.AdditionalButtonText = mbtn.SliderValue +
                                                mbtn.SliderSmallTickSuffix;
                }                                                
            }
        }

        /// <summary>
        /// Uses the working sea mode, not the preserved copy, with underscores replaced by spaces.
        /// </summary>
        private void SetSeaModeButton()
        {
            MultiButton mbtn = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnSeaClutterMode");
            if (mbtn == null)
            {
                return;
            }

            string value = Enum.GetName(typeof(SeaModeEnum), _seaMode).Replace('_',' ');
            mbtn.SetValue(value);
        }

        /// <summary>
        /// Reads the rain value from the radar handler directly rather than from _FTCLevel, and
        /// shows it as both button text and slider position.
        /// </summary>
        private void SetRainButton()
        {
            MultiButton mbtn = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnFTCLevel");
            if (mbtn == null)
            {
                return;
            }

            int value = (int)Constants.Conversion.BytesToPercentage(SharedModuleManager.RadarHandler.STCRainValue);
			string text = value.ToString() + mbtn.SliderSmallTickSuffix;
            mbtn.SetValue(text);
            mbtn.SliderValue = value;
        }

        /// <summary>
        /// AdjustRadarInit must run first, because every button setter after it reads the fields it
        /// loads. Simulate-mode handling and the overlay check come last so they can override the
        /// values just shown.
        /// </summary>
        private void SetInitAdjustRadarValue()
        {
            AdjustRadarInit();
            SetGainButton();
            SetGainModeButton();
            SetSeaButton();
            SetSeaModeButton();            
            SetRainButton();
            if (SharedModuleManager.RadarHandler.IsInSimulateMode)
            {
                SimulateModeChanged(true);
            }
                
            RadarOverlayCheck();
        }

        /// <summary>
        /// Clears the PPI buffers and disables every adjust, installation and MARPA button once.
        /// The flag makes further calls return at once until it is reset.
        /// </summary>
        private void DisableRadarOverlay()
        {
            if (_RadarOverlayDisabled)
                return;

            _RadarOverlayDisabled = true;

            Canvas.PPI.ClearBuffers();

            MultiButton mbtn = _pane.ApplicationMenu.GetButton("RadarSettingsPanel", "btnGoToAdjustRadarPanel");
            if (mbtn != null)
            {
                mbtn.State = ButtonState.Disabled;
            }

            mbtn = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnGain");
            if (mbtn != null)
            {
                mbtn.State = ButtonState.Disabled;
            }

            mbtn = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnGainMode");
            if (mbtn != null)
            {
                mbtn.State = ButtonState.Disabled;
            }            

            mbtn = _pane.ApplicationMenu.GetButton("InstallationPanel", "btnBearingAlignment");
            if (mbtn != null)
            {
                mbtn.State = ButtonState.Disabled;
            }

            mbtn = _pane.ApplicationMenu.GetButton("InstallationPanel", "btnRangeOffset");
            if (mbtn != null)
            {
                mbtn.State = ButtonState.Disabled;
            }

            mbtn = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnSeaClutter");
            if (mbtn != null)
            {
                mbtn.State = ButtonState.Disabled;
            }

            mbtn = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnSeaClutterMode");
            if (mbtn != null)
            {
                mbtn.State = ButtonState.Disabled;
            }

            mbtn = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnFTCLevel");
            if (mbtn != null)
            {
                mbtn.State = ButtonState.Disabled;
            }

            mbtn = _pane.ApplicationMenu.GetButton("RadarSettingsPanel", "btnShowMARPADATA");
            if (mbtn != null)
            {
                mbtn.State = ButtonState.Disabled;
            }

            mbtn = _pane.ApplicationMenu.GetButton("RadarSettingsPanel", "btnCancelMARPATarget");
            if (mbtn != null)
            {
                mbtn.State = ButtonState.Disabled;
            }

            mbtn = _pane.ApplicationMenu.GetButton("RadarSettingsPanel", "btnAcquireMARPATarget");
            if (mbtn != null)
            {
                mbtn.State = ButtonState.Disabled;
            }
        }

		#endregion
	}
}
