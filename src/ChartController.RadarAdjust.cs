/*
 * Drives the radar parts of the chart controller's application menu: it enables menu buttons for
 * the radar overlay, opens the installation and adjust panels, and handles the gain, sea clutter
 * and FTC sliders, power switching and simulate-mode changes. Gain, sea clutter and FTC each keep
 * a working value and a preserved value. The button click seeds both from
 * SharedModuleManager.RadarHandler, each slide pushes the working value live to the radar, Cancel
 * restores the preserved value, and OK or Close commits it. Power changes to Off go through
 * confirmation dialogs, and TrySwitchRadar acts on a multi-client check only while
 * _RequestToMultiClientsManager is set. _ZeroRangeOffset and _RadarSettingsLoader decide whether
 * offset events and simulate-mode settings take effect, and DisposeAdjustRadarVariables clears
 * them.
 */
using System;
using Torrimex.Obdatra.Applications.AbstractChart;
using Torrimex.Obdatra.Applications.Chart;
using Torrimex.Obdatra.Applications.Common;
using Torrimex.Obdatra.Applications.UICanvas;
using Torrimex.Obdatra.ApplicationsViewComponents;
using Torrimex.Obdatra.CGeometry;
using Torrimex.Obdatra.Common;
using Torrimex.Obdatra.Common.ApplicationInterface;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.Common.UnitConversion.Constants;
using Torrimex.Obdatra.EventMediatorInterface;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Toolkit.ExceptionManagement;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Obdatra.Applications.Chart
{
    /// <summary>
    /// Radar settings, adjustment and installation handlers of the chart controller.
    /// </summary>
    public sealed partial class ChartController : ControllerBase, IChartController
    {
        #region Slots

        /// <summary>
        /// Spoke processing is switched on at every call, but the menu buttons are enabled only
        /// when _RadarOverlayDisabled is true, and the flag is cleared, so repeated calls while
        /// enabled do nothing else.
        /// </summary>
        private void EnableRadarOverlay()
        {
            // This runs before the early return, so spoke processing is restored even when the
            // overlay was never marked disabled.
            if (!SharedModuleManager.RadarSpokeHandler.ProcessSpokes)
            {
                SharedModuleManager.RadarSpokeHandler.ProcessSpokes = true;
            }

            if (!_RadarOverlayDisabled)
            {
                return;
            }
            _RadarOverlayDisabled = false;

            // Buttons from three panels are enabled. GetButton may return null for any of them, so
            // each one is checked and skipped on its own without stopping the others.
            MultiButton amButton = _pane.ApplicationMenu.GetButton("RadarSettingsPanel", "btnGoToAdjustRadarPanel");
            if (amButton != null)
            {
                amButton.State = ButtonState.Enabled;
            }

            amButton = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnGain");
            if (amButton != null)
            {
                amButton.State = ButtonState.Enabled;
            }

            amButton = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnGainMode");
            if (amButton != null)
            {
                amButton.State = ButtonState.Enabled;
            }

            amButton = _pane.ApplicationMenu.GetButton("InstallationPanel", "btnBearingAlignment");
            if (amButton != null)
            {
                amButton.State = ButtonState.Enabled;
            }

            amButton = _pane.ApplicationMenu.GetButton("InstallationPanel", "btnRangeOffset");
            if (amButton != null)
            {
                amButton.State = ButtonState.Enabled;
            }

            amButton = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnSeaClutter");
            if (amButton != null)
            {
                amButton.State = ButtonState.Enabled;
            }

            amButton = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnSeaClutterMode");
            if (amButton != null)
            {
                amButton.State = ButtonState.Enabled;
            }

            amButton = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnFTCLevel");
            if (amButton != null)
            {
                amButton.State = ButtonState.Enabled;
            }

            amButton = _pane.ApplicationMenu.GetButton("RadarSettingsPanel", "btnShowMARPADATA");
            if (amButton != null)
            {
                amButton.State = ButtonState.Enabled;
            }

            amButton = _pane.ApplicationMenu.GetButton("RadarSettingsPanel", "btnCancelMARPATarget");
            if (amButton != null)
            {
                amButton.State = ButtonState.Enabled;
            }

            amButton = _pane.ApplicationMenu.GetButton("RadarSettingsPanel", "btnAcquireMARPATarget");
            if (amButton != null)
            {
                amButton.State = ButtonState.Enabled;
            }
        }

        /// <summary>
        /// Inverts the voyage handler's heading check, so true means the overlay must not be shown.
        /// </summary>
        private bool NoHeading()
        {
            return !SharedModuleManager.VoyageHandler.HasReliableHeading();
        }

        /// <summary>
        /// Decides the overlay state from three inputs. If the canvas setting is off, it disables.
        /// If the radar is in Transmit or Simulate with a reliable heading, it enables. Every other
        /// case, Transmit or Simulate without heading or any other status such as StandBy or Off,
        /// disables.
        /// </summary>
        public void RadarOverlayCheck()
        {
            if (!CanvasSetting.RadarOverlay)
            {
                DisableRadarOverlay();
                return;
            }

            //Radar status == transmit or Simulate

            if (SharedModuleManager.RadarHandler.Status == RadarStatusEnum.Transmit
                || SharedModuleManager.RadarHandler.Status == RadarStatusEnum.Simulate)
            {
                // A radar image cannot be laid over the chart without a reliable heading, so
                // transmitting alone is not enough.
                if (NoHeading())
                {
                    DisableRadarOverlay();
                    return;
                }

                EnableRadarOverlay();
                return;
            }

            DisableRadarOverlay();
        }

        /// <summary>
        /// After this, RangeOffsetChanged ignores offset events because _ZeroRangeOffset is null.
        /// SimulateModeChanged also takes its non-simulate branch even when simulate is true,
        /// because the loader is null.
        /// </summary>
        private void DisposeAdjustRadarVariables()
        {
            if (_RadarSettingsLoader != null)
            {
                _RadarSettingsLoader.Dispose();
            }

            _RadarSettingsLoader = null;
            _BearingAlignment = null;
            _ZeroRangeOffset = null;
        }

        #endregion

        #region Event handlers
        /// <summary>
        /// Hands the reset entirely to the radar handler and does not refresh any menu values here.
        /// </summary>
        private void DoRestoreToFactoryDefaults(object sender, MultiChangedEventArgs e)
        {
            SharedModuleManager.RadarHandler.ResetToTheFactoryDefaultSetting();
        }

        /// <summary>
        /// DomainData is read as "direction|step". For example, "UP|5" gives up = true and step 5,
        /// and "DOWN|10" gives up = false and step 10. Any first token other than "UP" counts as
        /// down. Text without a '|' keeps the defaults of up by 1. A non-numeric step makes
        /// Convert.ToInt32 throw.
        /// </summary>
        private void DoRangeOffset(object sender, MultiChangedEventArgs e)
        {
            string[] arguments = ((MultiButton)sender).DomainData.Split('|');
            int byValue = 1;
            bool up = true;

            if (arguments != null && arguments.Length > 1)
            {
                up = arguments[0] == "UP";
                byValue = Convert.ToInt32(arguments[1]);
            }

            SharedModuleManager.RadarHandler.ZeroRangeOffsetChanged(up, byValue);
        }

        /// <summary>
        /// Any exception from applying the preset is swallowed here. DoRangeOffsetOK calls the same
        /// method without a catch.
        /// </summary>
        private void DoRangeOffsetButtonClick(object sender, EventArgs e)
        {
            try
            {
                SharedModuleManager.RadarHandler.SetZeroRangeOffsetPresetValue();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Lets the radar handler drop the pending range offset change.
        /// </summary>
        private void DoRangeOffsetCancel(object sender, EventArgs e)
        {
            SharedModuleManager.RadarHandler.CancelZeroRangeOffset();
        }

        private void DoRangeOffsetOK(object sender, EventArgs e)
        {
            SharedModuleManager.RadarHandler.SetZeroRangeOffsetPresetValue();
        }

        /// <summary>
        /// Writes the handler's current offset as text into both the up/down value and the shown
        /// value of the range offset button. It does nothing if the button is not in the menu.
        /// </summary>
        private void SetRangeOffsetButton()
        {
            MultiButton button = _pane.ApplicationMenu.GetButton("InstallationPanel", "btnRangeOffset");
            if (button == null)
            {
                return;
            }

            string offsetText = SharedModuleManager.RadarHandler.ZeroRangeOffset.ToString();
            button.UpDownValue = offsetText;
            button.SetValue(offsetText);
        }

        /// <summary>
        /// The panel is switched first. Then new UpDownValue holders are built from the handler's
        /// current bearing and range offsets, replacing any earlier ones. Creating _ZeroRangeOffset
        /// is what lets RangeOffsetChanged start updating the button.
        /// </summary>
        private void GoToInstallationPanel(object sender, MultiChangedEventArgs e)
        {
            _pane.ApplicationMenu.SetCurrentPanel("InstallationPanel");
            RadarHandler handler = SharedModuleManager.RadarHandler;

            _BearingAlignment = new UpDownValue(handler.ZeroBearingOffset, 12, 0, 3600);
            _ZeroRangeOffset = new UpDownValue(handler.ZeroRangeOffset, 1, 0, 255);

            SetBearingAlignmentButton();
            SetRangeOffsetButton();
        }

        /// <summary>
        /// If RadarAdjustmentEnable returns false, the current panel stays as it is and no adjust
        /// values are loaded.
        /// </summary>
        private void GoToAdjustRadarPanel(object sender, MultiChangedEventArgs e)
        {
            if (!RadarAdjustmentEnable())
            {
                return;
            }

            _pane.ApplicationMenu.SetCurrentPanel("AdjustRadarPanel");
            SetInitAdjustRadarValue();
        }

        private void DoRadarOnOffButtonClick(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// The response is compared with the same translated label passed as the accept text, so
        /// both must come from LT.Get("Turn off"). On a match a second dialog opens, and the radar
        /// is switched off only when that dialog is confirmed in ConfirmationToSwitchRadarOff.
        /// </summary>
        private void SwitchRadarOff(object sender, NavMessageResponseEventArgs e)
        {
            if (!e.Response.Equals(LT.Get("Turn off")))
            {
                return;
            }

            _pane.ShowMessage(LT.Get("Radar to off"),
                                        LT.Get("RadarToOff"),
                                        LT.Get("Turn off"),
                                        LT.Get("Cancel"),
                                        new NavMessageResponseDelegate(ConfirmationToSwitchRadarOff));
        }

        /// <summary>
        /// An unconfirmed response leaves the radar status unchanged.
        /// </summary>
        private void ConfirmationToSwitchRadarOff(object sender, NavMessageResponseEventArgs e)
        {
            if (e.Confirmed)
            {
                SharedModuleManager.RadarHandler.Status = RadarStatusEnum.Off;
            }
        }

        /// <summary>
        /// Only the translated "StandBy" label changes the status. Choosing the keep-transmitting
        /// button leaves the radar as it is.
        /// </summary>
        private void SwitchRadarToStandBy(object sender, NavMessageResponseEventArgs e)
        {
            if (e.Response.Equals(LT.Get("StandBy")))
            {
                SharedModuleManager.RadarHandler.Status = RadarStatusEnum.StandBy;
            }
        }

        /// <summary>
        /// Acts only on a response this controller asked for, with the flag set, and only for
        /// RadarSpokeHandler. If other clients are detected, the operator is warned and the change
        /// goes through the dialog handlers. If not, dialogs are closed and the status is set
        /// directly. Any request text other than "Radar to standby" is treated as a switch to Off.
        /// </summary>
        [EventHandler(typeof(LocalMultipleInstancesResponseEventArgs))]
        private void TrySwitchRadar(Type type, bool response, bool timeout, string request)
        {
            if (!_RequestToMultiClientsManager)
            {
                return;
            }

            if (!type.Equals(typeof(RadarSpokeHandler)))
            {
                return;
            }

            // The flag is cleared before acting, so a second response to the same request is
            // ignored.
            _RequestToMultiClientsManager = false;

            if (response)
            {
                if (request.Equals("Radar to standby"))
                {
                    _pane.ShowMessage(LT.Get("Radar to standby"),
                        LT.Get("Radar Clients Are Detected"),
                        LT.Get("StandBy"),
                        LT.Get("Keep|Transmitting"),
                        new NavMessageResponseDelegate(SwitchRadarToStandBy)
                        );
                    return;
                }

                // Reached for every request with detected clients other than "Radar to standby",
                // so this path ends in the two-step Off confirmation through SwitchRadarOff.
                _pane.ShowMessage(LT.Get("Radar to off"),
                    LT.Get("Radar Clients Are Detected"),
                    LT.Get("Turn off"),
                    LT.Get("Cancel"),
                    new NavMessageResponseDelegate(SwitchRadarOff));

                return;
            }

            // No other clients were found, so the status change is applied without asking the
            // operator again.
            _pane.CloseAllDialogs();

            if (request.Equals("Radar to standby"))
            {
                SharedModuleManager.RadarHandler.Status = RadarStatusEnum.StandBy;
                return;
            }

            SharedModuleManager.RadarHandler.Status = RadarStatusEnum.Off;
        }

        /// <summary>
        /// "Off" only opens a confirmation dialog. "StandBy" and "Transmit" set the status at once.
        /// Any other DomainData changes nothing but still refreshes the label.
        /// </summary>
        private void DoRadarOnOff(object sender, MultiChangedEventArgs e)
        {
            MultiButton amButton = _pane.ApplicationMenu.GetButton("RadarSettingsPanel", "btnRadarOnOff");
            RadarHandler handler = SharedModuleManager.RadarHandler;

            switch (e.EventTemplate.DomainData)
            {
                case "Off":
                    _pane.ShowMessage(LT.Get("RadarToOff"),
                                        LT.Get("Shut Down The Radar"),
                                        LT.Get("Ok"),
                                        LT.Get("Cancel"),
                                        new NavMessageResponseDelegate(ConfirmationToSwitchRadarOff));
                    break;
                case "StandBy":
                    handler.Status = RadarStatusEnum.StandBy;
                    break;
                case "Transmit":
                    handler.Status = RadarStatusEnum.Transmit;
                    break;
                default:
                    break;
            }

            // The label shows the handler's status as read at this point, not the chosen
            // DomainData. After choosing "Off", the label keeps the earlier status until the
            // confirmation changes it.
            amButton.SetValue(Enum.GetName(typeof(RadarStatusEnum), handler.Status));
        }

        /// <summary>
        /// Seeds both the working and the preserved gain from the radar before the slider opens, so
        /// a later Cancel returns to this reading. Failures are published rather than thrown to the
        /// menu.
        /// </summary>
        private void DoGainButtonClick(object sender, EventArgs e)
        {
            try
            {
                // The radar value is converted from byte to percentage, and the sliders and the
                // PercentageToByte calls below work in that percentage.
                _gain = _gainPreserve = Conversion.BytesToPercentage(SharedModuleManager.RadarHandler.GainValue);
                InitSlider((MultiButton)sender, _gain);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
            }
        }

        /// <summary>
        /// Same seeding as gain, for the sea clutter value read from STCSeaValue.
        /// </summary>
        private void DoSeaButtonClick(object sender, EventArgs e)
        {
            try
            {
                _seaClutter = _seaClutterPreserve = Conversion.BytesToPercentage(SharedModuleManager.RadarHandler.STCSeaValue);
                InitSlider((MultiButton)sender, _seaClutter);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
            }
        }

        /// <summary>
        /// Same seeding for the FTC level, read from STCRainValue.
        /// </summary>
        private void DoFTCButtonClick(object sender, EventArgs e)
        {
            try
            {
                _FTCLevel = _FTCLevelPreserve = Conversion.BytesToPercentage(SharedModuleManager.RadarHandler.STCRainValue);
                InitSlider((MultiButton)sender, _FTCLevel);
            }
            catch (Exception ex)
            {
                ExceptionManager.Publish(ex);
            }
        }


        /// <summary>
        /// The mode is written to both the working and the preserved mode, so cancelling the gain
        /// slider later does not undo an explicit mode choice. Unknown DomainData keeps the current
        /// mode but still sends it to the radar.
        /// </summary>
        private void DoGainMode(object sender, MultiChangedEventArgs e)
        {
            switch (e.EventTemplate.DomainData)
            {
                case "Manual":
                    _gainMode = _gainModePreserve = GainModeEnum.Manual;
                    break;
                case "Auto":
                    _gainMode = _gainModePreserve = GainModeEnum.Auto;
                    break;
                case "Range Rider":
                    _gainMode = _gainModePreserve = GainModeEnum.RangeRider;
                    break;
                default:
                    break;
            }

            SharedModuleManager.RadarHandler.GainMode = (byte)_gainMode;
        }

        /// <summary>
        /// Ignores events that repeat the current value. Moving the slider forces Manual, since a
        /// hand-set gain replaces any automatic mode. The preserved mode is untouched, so Cancel
        /// can restore the previous mode.
        /// </summary>
        private void DoGainSlide(object sender, ValueChangedEventArgs e)
        {
            if (_gain != e.NewValue)
            {
                _gainMode = GainModeEnum.Manual;
                _gain = e.NewValue;
                byte gain = Conversion.PercentageToByte(_gain);
                
                SharedModuleManager.RadarHandler.SetGain((byte)_gainMode, gain);

            }
        }

        /// <summary>
        /// Restores both the preserved gain and mode and sends them together, undoing every live
        /// slide since the last seed or commit.
        /// </summary>
        private void DoGainCancel(object sender, EventArgs e)
        {
            _gain = _gainPreserve;
            byte gain = Conversion.PercentageToByte(_gain);

            _gainMode = _gainModePreserve;

            SharedModuleManager.RadarHandler.SetGain((byte)_gainMode, gain);
            
        }

        /// <summary>
        /// Commits the working gain as the preserved one and puts the slider value with its suffix
        /// on the button. Manual mode is always recorded, even if the slider was never moved away
        /// from an automatic mode.
        /// </summary>
        private void DoGainOK(object sender, MultiChangedEventArgs e)
        {
            _gainPreserve = _gain;
            ((MultiButton)sender).AdditionalButtonText = e.EventTemplate.SliderValue + e.EventTemplate.SliderSmallTickSuffix;
            byte gain = Conversion.PercentageToByte(_gain);
            _gainMode = GainModeEnum.Manual;
            _gainModePreserve = _gainMode;

            SharedModuleManager.RadarHandler.SetGain((byte)_gainMode, gain);
        }

        /// <summary>
        /// Works like OK but reads the slider value from the button itself and then returns to the
        /// radar settings panel. The preserved gain is committed before the sender check, so a
        /// non-MultiButton sender commits without sending to the radar or navigating.
        /// </summary>
        private void DoGainClose(object sender, EventArgs e)
        {
            _gainPreserve = _gain;
            MultiButton amButton = sender as MultiButton;
            if (amButton == null)
            {
                return;
            }

            amButton.AdditionalButtonText = amButton.SliderValue + amButton.SliderSmallTickSuffix;
            byte gain = Conversion.PercentageToByte(_gain);
            _gainMode = GainModeEnum.Manual;
            _gainModePreserve = _gainMode;

            SharedModuleManager.RadarHandler.SetGain((byte)_gainMode, gain);

            GoToRadarSettingsPanel();
        }

        /// <summary>
        /// Sea clutter version of the close step: it commits the value, forces Manual mode, sends
        /// both with SetSea and returns to the settings panel.
        /// </summary>
        private void DoSeaClose(object sender, EventArgs e)
        {
            _seaClutterPreserve = _seaClutter;
            MultiButton amButton = sender as MultiButton;
            if (amButton == null)
            {
                return;
            }

            amButton.AdditionalButtonText = amButton.SliderValue + amButton.SliderSmallTickSuffix;
            byte sea = Conversion.PercentageToByte(_seaClutter);
            _seaMode = SeaModeEnum.Manual;
            _seaModePreserve = _seaMode;

            SharedModuleManager.RadarHandler.SetSea((byte)_seaMode, sea);
            GoToRadarSettingsPanel();
        }

        /// <summary>
        /// FTC has no mode, so closing only commits the level and writes STCRainValue directly.
        /// </summary>
        private void DoFTCClose(object sender, EventArgs e)
        {
            _FTCLevelPreserve = _FTCLevel;
            MultiButton amButton = sender as MultiButton;
            if (amButton == null)
            {
                return;
            }
            amButton.AdditionalButtonText = amButton.SliderValue + amButton.SliderSmallTickSuffix;

            SharedModuleManager.RadarHandler.STCRainValue = Conversion.PercentageToByte(_FTCLevel);

            GoToRadarSettingsPanel();
        }

        /// <summary>
        /// Unknown DomainData matches no case and leaves the mode as it was. Only STCSeaMode is
        /// sent here, while the slider sends mode and value together with SetSea.
        /// </summary>
        private void DoSeaClutterMode(object sender, MultiChangedEventArgs e)
        {
            switch (e.EventTemplate.DomainData)
            {
                case "Manual":
                    _seaMode = _seaModePreserve = SeaModeEnum.Manual;
                    break;
                case "Auto Harbor":
                    _seaMode = _seaModePreserve = SeaModeEnum.AutoHarbor;
                    break;
                case "Auto Offshore":
                    _seaMode = _seaModePreserve = SeaModeEnum.AutoOffshore;
                    break;
                case "Range Rider":
                    _seaMode = _seaModePreserve = SeaModeEnum.RangeRider;
                    break;
            }

            SharedModuleManager.RadarHandler.STCSeaMode = (byte)_seaMode;
        }

        /// <summary>
        /// Any change of the sea slider switches to Manual and sends both the mode and the
        /// converted value at once. The preserved mode stays for Cancel.
        /// </summary>
        private void DoSeaClutterSlide(object sender, ValueChangedEventArgs e)
        {
            if (_seaClutter != e.NewValue)
            {
                _seaMode = SeaModeEnum.Manual;
                _seaClutter = e.NewValue;
                byte sea = Conversion.PercentageToByte(_seaClutter);

                SharedModuleManager.RadarHandler.SetSea((byte)_seaMode, sea);
            }
        }

        /// <summary>
        /// Restores the preserved sea value and mode and sends them, undoing the live slides.
        /// </summary>
        private void DoSeaClutterCancel(object sender, EventArgs e)
        {
            _seaClutter = _seaClutterPreserve;
            byte sea = Conversion.PercentageToByte(_seaClutter);

            _seaMode = _seaModePreserve;

            SharedModuleManager.RadarHandler.SetSea((byte)_seaMode, sea);
        }

        /// <summary>
        /// Commits the working sea value, shows the slider value and suffix on the button, and
        /// records Manual mode as the preserved mode.
        /// </summary>
        private void DoSeaClutterOK(object sender, MultiChangedEventArgs e)
        {
            _seaClutterPreserve = _seaClutter;
            ((MultiButton)sender).AdditionalButtonText = e.EventTemplate.SliderValue + e.EventTemplate.SliderSmallTickSuffix;
            byte sea = Conversion.PercentageToByte(_seaClutter);
            _seaMode = SeaModeEnum.Manual;
            _seaModePreserve = _seaMode;

            SharedModuleManager.RadarHandler.SetSea((byte)_seaMode, sea);
        }

        /// <summary>
        /// The working level always follows the slider, but the radar is written only when the
        /// converted byte differs from its current value by more than 1. For example, with 100
        /// current, 101 is skipped and 102 is sent. Cancel, OK and Close write unconditionally, so
        /// a skipped step is applied there.
        /// </summary>
        private void DoFTCLevelSlide(object sender, ValueChangedEventArgs e)
        {
            if (_FTCLevel != e.NewValue)
            {
                _FTCLevel = e.NewValue;
                byte ftc = Conversion.PercentageToByte(_FTCLevel);

                if (Math.Abs(SharedModuleManager.RadarHandler.STCRainValue - ftc) > 1)
                {
                    SharedModuleManager.RadarHandler.STCRainValue = ftc;
                }
            }
        }

        /// <summary>
        /// Writes the preserved level back without the more-than-1 check used while sliding.
        /// </summary>
        private void DoFTCLevelCancel(object sender, EventArgs e)
        {
            _FTCLevel = _FTCLevelPreserve;
            SharedModuleManager.RadarHandler.STCRainValue = Conversion.PercentageToByte(_FTCLevel);
        }

        /// <summary>
        /// Commits the level and always writes it to the radar.
        /// </summary>
        private void DoFTCLevelOK(object sender, MultiChangedEventArgs e)
        {
            _FTCLevelPreserve = _FTCLevel;
            ((MultiButton)sender).AdditionalButtonText = e.EventTemplate.SliderValue + e.EventTemplate.SliderSmallTickSuffix;
            SharedModuleManager.RadarHandler.STCRainValue = Conversion.PercentageToByte(_FTCLevel);
        }
        /// <summary>
        /// Parses DomainData as "direction|step" the same way as DoRangeOffset. For example,
        /// "DOWN|12" gives a step of 12 downwards. A missing '|' gives up by 1.
        /// </summary>
        private void DoBearingAlignment(object sender, MultiChangedEventArgs e)
        {
            string[] arguments = ((MultiButton)sender).DomainData.Split('|');
            int byValue = 1;
            bool up = true;

            if (arguments != null && arguments.Length > 1)
            {
                up = arguments[0] == "UP";
                byValue = Convert.ToInt32(arguments[1]);
            }

            SharedModuleManager.RadarHandler.ZeroBearingChanged(up, byValue);
        }

        /// <summary>
        /// Exceptions from applying the bearing preset are swallowed, unlike in
        /// DoBearingAlignmentOK, which makes the same call.
        /// </summary>
        private void DoBearingAlignmentButtonClick(object sender, EventArgs e)
        {
            try
            {
                SharedModuleManager.RadarHandler.SetZeroBearingOffsetPresetValue();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Lets the radar handler drop the pending bearing change.
        /// </summary>
        private void DoBearingAlignmentCancel(object sender, EventArgs e)
        {
            SharedModuleManager.RadarHandler.CancelZeroBearingOffset();
        }

        private void DoBearingAlignmentOK(object sender, EventArgs e)
        {
            SharedModuleManager.RadarHandler.SetZeroBearingOffsetPresetValue();
        }

        /// <summary>
        /// when user change range ofsset from variable control handler
        /// </summary>
        /// <param name="offset"></param>
        [EventHandler(typeof(LocalRangeOffsetChangedEventArgs))]
        private void RangeOffsetChanged(int offset)
        {
            // Offset events arriving before GoToInstallationPanel builds the holder, or after
            // DisposeAdjustRadarVariables clears it, are ignored.
            if (_ZeroRangeOffset == null)
            {
                return;
            }
                
            // The holder is updated before the button lookup, so it stays current even when the
            // button is absent.
            _ZeroRangeOffset.Value = offset;

            MultiButton amButton = _pane.ApplicationMenu.GetButton("InstallationPanel", "btnRangeOffset");
            if (amButton == null)
            {
                return;

            }

            string offsetText = offset.ToString();
            amButton.UpDownValue = offsetText;
            amButton.SetValue(offsetText);
        }

        /// <summary>
        /// While simulating with a settings loader, each group of buttons follows a boolean default
        /// from the loader. In every other case, the target panels follow the Transmit status and
        /// the adjust buttons are enabled unconditionally.
        /// </summary>
        [EventHandler(typeof(LocalSimulateModeChangedEventArgs))]
        private void SimulateModeChanged(bool simulate)
        {
            if (simulate && _RadarSettingsLoader != null)
            {

                bool value = false;
                try
                {
                    // A missing or unparsable setting throws inside Convert.ToBoolean, and the
                    // catch falls back to false, which disables the button.
                    value = Convert.ToBoolean(_RadarSettingsLoader.GetDefaultValue("TargetTrackingEnabledInSimulateMode"));
                }
                catch
                {
                    value = false;
                }

                MultiButton amButton = _pane.ApplicationMenu.GetButton("MainPanel", "btnGoToAcquireTargetPanel");
                if (amButton != null)
                {
                    amButton.State = value ? ButtonState.Enabled : ButtonState.Disabled;
                }

                // The button is fetched before its setting is read, so value still holds the
                // previous setting until the try block replaces it.
                amButton = _pane.ApplicationMenu.GetButton("MainPanel", "btnGoToMonitorTargetsPanel");
                try
                {
                    value = Convert.ToBoolean(_RadarSettingsLoader.GetDefaultValue("MonitorTargetsEnabledInSimulateMode"));
                }
                catch
                {
                    value = false;
                }

                if (amButton != null)
                {
                    amButton.State = value ? ButtonState.Enabled : ButtonState.Disabled;
                }



                amButton = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnGain");
                try
                {
                    value = Convert.ToBoolean(_RadarSettingsLoader.GetDefaultValue("GainEnabledInSimulateMode"));
                }
                catch
                {
                    value = false;
                }
                if (amButton != null)
                {
                    amButton.State = value ? ButtonState.Enabled : ButtonState.Disabled;
                }

                // No new setting is read, so the gain-mode button follows the same
                // "GainEnabledInSimulateMode" value as the gain button.
                amButton = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnGainMode");
                if (amButton != null)
                {
                    amButton.State = value ? ButtonState.Enabled : ButtonState.Disabled;
                }

                amButton = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnSeaClutter");
                try
                {
                    value = Convert.ToBoolean(_RadarSettingsLoader.GetDefaultValue("SeaClutterEnabledInSimulateMode"));
                }
                catch
                {
                    value = false;
                }
                if (amButton != null)
                {
                    amButton.State = value ? ButtonState.Enabled : ButtonState.Disabled;
                }

                // Likewise, the sea clutter mode button shares the
                // "SeaClutterEnabledInSimulateMode" value read for the sea clutter button.
                amButton = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnSeaClutterMode");
                if (amButton != null)
                {
                    amButton.State = value ? ButtonState.Enabled : ButtonState.Disabled;
                }

                amButton = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnFTCLevel");
                try
                {
                    value = Convert.ToBoolean(_RadarSettingsLoader.GetDefaultValue("RainEnabledInSimulateMode"));
                }
                catch
                {
                    value = false;
                }

                if (amButton != null)
                {
                    amButton.State = value ? ButtonState.Enabled : ButtonState.Disabled;
                }
            }
            else
            {
                // In this branch only Transmit enables the target panels. Simulate does not count,
                // because it is handled by the loader settings above when a loader exists.
                bool enable = SharedModuleManager.RadarHandler.Status == RadarStatusEnum.Transmit;

                MultiButton amButton = _pane.ApplicationMenu.GetButton("MainPanel", "btnGoToAcquireTargetPanel");
                if (amButton != null)
                {
                    amButton.State = enable ? ButtonState.Enabled : ButtonState.Disabled;
                }

                amButton = _pane.ApplicationMenu.GetButton("MainPanel", "btnGoToMonitorTargetsPanel");
                if (amButton != null)
                {
                    amButton.State = enable ? ButtonState.Enabled : ButtonState.Disabled;
                }


                amButton = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnGain");
                if (amButton != null)
                {
                    amButton.State = ButtonState.Enabled;
                }

                amButton = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnGainMode");
                if (amButton != null)
                {
                    amButton.State = ButtonState.Enabled;
                }

                amButton = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnSeaClutter");
                if (amButton != null)
                {
                    amButton.State = ButtonState.Enabled;
                }

                amButton = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnSeaClutterMode");
                if (amButton != null)
                {
                    amButton.State = ButtonState.Enabled;
                }

                amButton = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnFTCLevel");
                if (amButton != null)
                {
                    amButton.State = ButtonState.Enabled;
                }
            }
        }

        [EventHandler(typeof(LocalSTCRangeEventArgs))]
        private void STCRangeValueChanged(byte rangeValue)
        {
        }

        [EventHandler(typeof(LocalControlSTCRangeEventArgs))]
        private void STCRangeModeChanged(int mode)
        {
        }
        #endregion
    }
}
