using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.SharedLocalModules.ObjectLinking;
using Torrimex.Obdatra.Common;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.Applications;
using Torrimex.Obdatra.Applications.Common;
using Torrimex.Obdatra.Applications.AbstractChart;
using Torrimex.Obdatra.VoyageInterface;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.RouteUI;
using Torrimex.Obdatra.TrackUI;
using Torrimex.Obdatra.Common.UnitConversion;
using Torrimex.Obdatra.Common.UnitConversion.Constants;
using Torrimex.Toolkit.LanguageTranslation;
using Torrimex.Toolkit.ExceptionManagement;
using Torrimex.Obdatra.SettingsPanel;
using Torrimex.Obdatra.Logging;
using Torrimex.Obdatra.ElementTraversal;

using Torrimex.Obdatra.BroadcastInterface;
using Torrimex.Obdatra.EventMediatorInterface;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.OfflineHandling;

namespace Torrimex.Obdatra.Applications.Chart
{
    public sealed partial class ChartController : ControllerBase, IChartController
    {
        #region Sea/Gain members and handlers

        #region Publish/Subscribe handlers

        [EventHandler(typeof(LocalSTCSeaEventArgs))]
        private void STCSeaValueChanged(byte seaValue)
        {
            RadarHandler radarHandler = SharedModuleManager.RadarHandler;

            MultiButton seaButton = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnSeaClutter");

            if (seaButton != null)
            {
                // This event will fire when Sea value changes, but it will not fire when the radar transitions
                // between manual and STC sea modes - that has a separate event
                // Since only sea clutter or range rider can be enabled we can assume this is what this event is for

                if (radarHandler.IsSeaRangeRiderSet)
                {
                    // Range rider takes precedence over the sea mode. The value is shown as-is
                    // with a percent sign.
                    _seaClutter = seaButton.SliderValue = seaValue;
                    seaButton.AdditionalButtonText = seaButton.DomainData = String.Format("{0}%", seaValue);
                    return;
                }

                // Auto modes show the seaAuto slider position and an "Auto" label instead of the
                // reported value.
                if (SharedModuleManager.RadarHandler.STCSeaMode == (int)RadarModeEnum.RMode_Normal || SharedModuleManager.RadarHandler.STCSeaMode == (int)RadarModeEnum.RMode_SAM) // Auto 1 is for normal and Auto 2 for SAM
                {
                    _seaClutter = seaButton.SliderValue = seaAuto;
                    seaButton.AdditionalButtonText = seaButton.DomainData = LT.Get("Auto");
                }
                else
                {
                    // This code changes the button so that it makes sense to the user when they select auto mode.  It was made
                    // more dynamic so that it can be easily changed if we have more Auto modes in the future
                    _seaClutter = seaButton.SliderValue = seaValue;
                    seaButton.AdditionalButtonText = seaButton.DomainData = String.Format("{0}%", seaValue);
                }
            }
        }

        /// <summary>
        /// Handles the LocalControlSTCSeaEventArgs. Enables automatic mode if true otherwise it will turn off automatic mode 
        /// and turn on the radar
        /// </summary>
        /// <param name="mode">1 is Normal, 2 is SAM, 3 is Manual</param>
        [EventHandler(typeof(LocalControlSTCSeaEventArgs))]
        private void STCSeaModeChanged(int mode)
        {
            RadarHandler radarHandler = SharedModuleManager.RadarHandler;

            // The mode is stored even if it is not a defined SeaModeEnum value.
            _seaMode = (SeaModeEnum)mode;

            // These lookups are not limited to a panel, unlike the others in this controller.
            MultiButton seaButton = _pane.ApplicationMenu.GetButton("btnSeaClutter");
            MultiButton seaButtonMode = _pane.ApplicationMenu.GetButton("btnSeaClutterMode");

            if (seaButton != null)
            {
                if (radarHandler.IsSeaRangeRiderSet)
                {
                    // Range rider shows the converted percentage and forces the mode button to
                    // "Range Rider". The generic mode text below is skipped.
                    _seaClutter = seaButton.SliderValue = Conversion.BytesToPercentage(radarHandler.STCSeaValue);
                    seaButton.AdditionalButtonText = seaButton.DomainData = seaButton.SliderValue + (seaButton.SliderSmallTickSuffix);
                    if (seaButtonMode != null)
                        seaButtonMode.SetValue("Range Rider");
                    return;
                }

                if (mode == (int)RadarModeEnum.RMode_Normal || mode == (int)RadarModeEnum.RMode_SAM) // Auto 1 is for normal and Auto 2 for SAM
                {
                    _seaClutter = seaButton.SliderValue = seaAuto;
                    seaButton.AdditionalButtonText = seaButton.DomainData = LT.Get("Auto");
                }
                else
                {
                    // This code changes the button so that it makes sense to the user when they select auto mode.  It was made
                    // more dynamic so that it can be easily changed if we have more Auto modes in the future
                    _seaClutter = seaButton.SliderValue = Conversion.BytesToPercentage(radarHandler.STCSeaValue);
                    seaButton.AdditionalButtonText = seaButton.DomainData = seaButton.SliderValue + (seaButton.SliderSmallTickSuffix);
                }

                if (seaButtonMode != null)
                {
                    // mode must be a defined SeaModeEnum value. Otherwise GetName returns null and
                    // Replace throws. The resulting text has to match a value on the mode button.
                    string seaModeText = Enum.GetName(typeof(SeaModeEnum), mode).Replace('_', ' ');
                    seaButtonMode.SetValue(seaModeText);
                }
            }

        }

        [EventHandler( typeof( LocalSTCRainEventArgs ) )]
        private void STCRainValueChanged( byte rainValue )
        {
        }

        [EventHandler(typeof(LocalControlSTCRainEventArgs))]
        private void STCRainModeChanged(int mode)
        {
        }

        /// <summary>
        /// Updates the gain slider and label when the radar reports a new gain byte. Range rider is
        /// checked before the gain mode.
        /// </summary>
        [EventHandler( typeof( LocalGainEventArgs ) )]
        private void GainValueChanged( byte gainValue )
        {
            RadarHandler radarHandler = SharedModuleManager.RadarHandler;

             MultiButton gainButton = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnGain");

            if (gainButton != null)
            {
                // This event will fire when Gain value changes, but it will not fire when the radar transitions
                // between auto and manual gain mode - that has a separate event
                // Since only Manual or Auto can be enabled we can assume this is what this event is for

                if (radarHandler.IsGainRangeRiderSet)
                {
                    _gain = gainButton.SliderValue = gainValue;
                    gainButton.AdditionalButtonText = gainButton.DomainData = String.Format("{0}%", gainValue);
                    return;
                }

                if (radarHandler.GainMode == (int)RadarModeEnum.RMode_Normal || radarHandler.GainMode == (int)RadarModeEnum.RMode_SAM)// Auto 1 is for normal and Auto 2 for SAM
                {
                    _gain = gainButton.SliderValue = gainAuto;
                    gainButton.AdditionalButtonText = LT.Get("Auto");
                }
                else
                {
                    // This code changes the button so that it makes sense to the user when they select auto mode.  It was made
                    // more dynamic so that it can be easily changed if we have more Auto modes in the future
                    _gain = gainButton.SliderValue = gainValue;
                    gainButton.AdditionalButtonText = gainButton.DomainData = String.Format("{0}%", gainValue);
                }
            }
            
        }

        /// <summary>
        /// Handles gain range rider and sends the mode to GainModeChanged
        /// </summary>
        /// <param name="rangeRiderOn">false is off, true is on</param>
        [EventHandler(typeof(LocalGainRangeRiderModeChangedEventArgs))]
        private void GainRangeRiderModeChanged(bool rangeRiderOn)
        {
            GainModeEnum state;
            if (rangeRiderOn)
            {
                state = GainModeEnum.RangeRider;
            }
            else
            {
                // When range rider is switched off, the handler's current gain mode is reused, so
                // the buttons are refreshed through GainModeChanged.
                state = (GainModeEnum)SharedModuleManager.RadarHandler.GainMode;
            }

            GainModeChanged((int)state);
        }

        /// <summary>
        /// Handles sea range rider and sends the mode to SeaModeChanged
        /// </summary>
        /// <param name="rangeRiderOn">false is off, true is on</param>
        [EventHandler(typeof(LocalSeaRangeRiderModeChangedEventArgs))]
        private void SeaRangeRiderModeChanged(bool rangeRiderOn)
        {
            SeaModeEnum state;
            if (rangeRiderOn)
            {
                state = SeaModeEnum.RangeRider;
            }
            else
            {
                // The same fallback is used for sea: the handler's current sea mode drives
                // STCSeaModeChanged.
                state = (SeaModeEnum)SharedModuleManager.RadarHandler.STCSeaMode;
            }
            STCSeaModeChanged((int)state);
        }


        /// <summary>
        /// Handles the LocalControlGainEventArgs. Enables automatic mode if true otherwise it will turn off automatic mode 
        /// and turn on the radar
        /// </summary>
        /// <param name="mode">1 is Normal, 2 is SAM</param>
        [EventHandler( typeof( LocalControlGainEventArgs ) )]
        private void GainModeChanged( int mode )
        {
            RadarHandler radarHandler = SharedModuleManager.RadarHandler;
            _gainMode = (GainModeEnum)mode;

           MultiButton gainButton = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnGain");
           MultiButton gainModeButton = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnGainMode");

            if (gainButton != null)
            {
                if (radarHandler.IsGainRangeRiderSet)
                {
                    _gain = gainButton.SliderValue = Conversion.BytesToPercentage(radarHandler.GainValue);
                    gainButton.AdditionalButtonText = gainButton.DomainData = gainButton.SliderValue + (gainButton.SliderSmallTickSuffix);
                    if (gainModeButton != null)
                        gainModeButton.SetValue("Range Rider");
                    return;
                }

                // we automatically aim to the mode to auto if it changes and the current mode is auto
                if (mode == (int)RadarModeEnum.RMode_Normal || mode == (int)RadarModeEnum.RMode_SAM)
                {
                    // DomainData keeps the untranslated key, and only the display text is
                    // translated from it.
                    gainButton.DomainData = "Auto";
                    gainButton.AdditionalButtonText = LT.Get(gainButton.DomainData);
                    _gain = gainButton.SliderValue = gainAuto;
                    if (gainModeButton != null)
                        gainModeButton.SetValue("Auto");
                }
                else
                {
                    // Any mode other than Normal or SAM is shown as Manual with the handler's
                    // current gain as a percentage.
                    _gain = gainButton.SliderValue = Conversion.BytesToPercentage(radarHandler.GainValue);
                    gainButton.AdditionalButtonText = gainButton.DomainData = gainButton.SliderValue + (gainButton.SliderSmallTickSuffix);
                    if (gainModeButton != null)
                        gainModeButton.SetValue("Manual");
                }
            }
        }

        [EventHandler(typeof(LocalFTCEventArgs))]
        private void FTCValueChanged(byte ftcLevel)
        {
            // The level is stored even when the button is not on screen.
            _FTCLevel = ftcLevel;

            MultiButton ftcButton = _pane.ApplicationMenu.GetButton("AdjustRadarPanel", "btnFTCLevel");

            if (ftcButton != null)
            {
                ftcButton.SliderValue = ftcLevel;
                ftcButton.AdditionalButtonText = String.Format("{0}%", ftcLevel);
            }

        }

        [EventHandler(typeof(LocalBearingOffsetChangedEventArgs))]
        private void LocalBearingOffsetChanged(ushort offset)
        {
            // Ignored until the installation panel has created the holder.
            if (_BearingAlignment == null)
                return;

            try
            {
                _BearingAlignment.Value = offset;

                MultiButton bearingButton = _pane.ApplicationMenu.GetButton("InstallationPanel", "btnBearingAlignment");

                if (bearingButton == null)
                    return;

                // the offset is given in tenths of a degree
                int degrees = Convert.ToInt32(offset / 10);
                // offset / 10 uses integer division, so 1237 becomes 123° and the tenth is
                // dropped.
                string bearingText = degrees.ToString() + Conversion.DegreesSymbol;
                bearingButton.UpDownValue = bearingText;
                bearingButton.SetValue(bearingText);
            }
            catch
            {
            }
        }

        #endregion

        #endregion

        #region Status

        [EventHandler( typeof( LocalStatusEventArgs ) )]
        private void StatusChanged( RadarStatusEnum status )
        {
            bool radarOverlayWasActive =false;

            try
            {
                // Cache the state of the radar overlay so that we can restore it after we have set the button states up.
                radarOverlayWasActive = IsRadarOverlayActive();

                // These setters run before the switch because they can change the overlay state.
                // The switch then restores it from the cached value.
                SetRadarStatusButton();
                SetRadarOverlayButtonState();
                SetRadarOverlayButtonValue(false);
                SetRadarOverlaySettingsButtonState();
                SetRadarAdjustButtonState();

                switch( status )
                {
                    // Only a started or active radar brings the overlay back, and only if it was
                    // active before. Every other status turns it off.
                    case RadarStatusEnum.RSTAT_Started:	//Broken RDF data means that trigger count stays on STAT_Starting.
                    case RadarStatusEnum.RSTAT_Active:
                        {
                            if (radarOverlayWasActive)
                            {
                                EnableRadarOverlay();
                            }
                            break;
                        }
                    default:
                        {
                            DisableRadarOverlay();
                            break;
                        }
                }

                // MARPA buttons are refreshed last, after the overlay state is settled.
                InitMARPAButtons();

            }
            catch( Exception ex )
            {
                // Exceptions are published instead of rethrown, so a failing status update does
                // not escape the event handler.
                ExceptionManager.Publish( ex );
            }
        }
        #endregion

        [Obfuscation(Feature = "renaming")]
        enum SelectWaypointModeEnum
        {
            GoTo,
            InsertInDialog,
            AddToEditedRoute
        }

        /// <summary>
        /// Widths are fractions of the list width. The order must match the column indices.
        /// </summary>
        private static float[] AISListColumns =
        {
			0.165f,			// 0 : Name
			0.165f,			// 1 : Date/Time
			0.125f,			// 2 : Speed
			0.08f,			// 3 : Speed Units
			0.125f,			// 4 : Distance
			0.08f,			// 5 : Distance Units
			0.125f,			// 6 : Bearing
			0.125f,			// 7 : DAC & FI
		};

        /// <summary>
        /// Entries below 1 are fractions. The 75 is a fixed width in pixels, as its label says.
        /// </summary>
        private static float[] AISMessagesListColumns =
        {
			0.125f,			// 0 : DAC & FI
			0.125f,			// 1 : Date/Time
			75f,			// 2 : Files Exist (in pixels)
		};

		/// <summary>
		/// The fractions sum to 1.0: 0.1 + 0.4 + 0.1 + 0.2 + 0.2.
		/// </summary>
		private static float[] RouteLibraryColumns =
		{
			0.1f,			// 0 : Icon
			0.4f,			// 1 : Name
			0.1f,			// 2 : Length
			0.2f,			// 3 : Date
			0.2f,			// 4 : Save / Import
		};

		/// <summary>
		/// The fractions sum to 1.0: 0.1 + 0.4 + 0.2 + 0.2 + 0.1.
		/// </summary>
		private static float[] TrackLibraryColumns =
		{
			0.1f,			// 0 : Icon
			0.4f,			// 1 : Name
			0.2f,			// 2 : Date
			0.2f,			// 3 : Save / Import
			0.1f,			// 4 : Tracking
		};
        
        /// <summary>
        /// The fractions sum to 1.0. For example, 0.09 + 0.09 + 0.225 + 0.205 = 0.61, and the last
        /// three add 0.39.
        /// </summary>
        private static float[] WaypointLibraryColumns =
		{
			0.09f,			// 0 : Name
			0.09f,			// 1 : Comments
			0.225f,			// 2 : Position
			0.205f,			// 3 : Tags
			0.14f,			// 4 : Safety
			0.125f,			// 5 : Safety Zone
			0.125f,			// 6 : Approach Zone
		};
    }
}
