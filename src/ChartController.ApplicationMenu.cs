/*
 * Builds the ordered lists of event handlers that the chart controller hands out for its
 * application menu and for its position input dialog, and declares the per-controller state that
 * sits beside them. Almost every controller method is wrapped in an OfflineHandling adapter
 * constructed with true, and only that adapter's EventHandler property goes into the list. A few
 * route-changing actions get an extra ChangeRouteConfirmation layer inside the offline adapter.
 * Each builder creates new delegates and a new ArrayList on every call, so two calls never return
 * the same list instance.
 */
using System;
using System.Collections;
using Torrimex.Obdatra.OfflineHandling;
using Torrimex.Obdatra.Common.UI;

namespace Torrimex.Obdatra.Applications.Chart
{
	public sealed partial class ChartController : Torrimex.Obdatra.Applications.Common.ControllerBase, Torrimex.Obdatra.Applications.AbstractChart.IChartController
	{
		private ChartApp _AppLocal;
		private ChartPaneForm _ChartPane;
		/// <summary>
		/// The dialog fields are typed by dialog class, not by purpose. AIS details, AIS message
		/// details, object info, pictures and tides all share NavGenericDialog, so only the field
		/// name tells these dialogs apart.
		/// </summary>
		private NavGenericDialog				_dialogAISDetails;
		/// <summary>
		/// The AIS source list and AIS message list use their own grid dialog classes. The other
		/// grid dialogs below are all declared as NavScrollingGridDialog.
		/// </summary>
		private AISSourcesScrollingGridDialog	_dialogAISList;
		private AISSafeMessagesScrollingGridDialog			_dialogAISMessagesList;
		private NavGenericDialog				_dialogAISMsgDetails;
		private NavGenericDialog				_dialogObjectInfo;
		/// <summary>
		/// Other overlays, route library, route selection, waypoint selection, track library and
		/// waypoint library all share the NavScrollingGridDialog type. Assigning one of these
		/// fields the wrong instance would compile without error.
		/// </summary>
		private NavScrollingGridDialog			_dialogOtherOverlays;
		private NavGenericDialog				_dialogPictures;
		private NavPositionInputDialog			_dialogPositionInput;
		private NavRouteDetailsDialog			_dialogRouteDetails;
		private NavScrollingGridDialog			_dialogRouteLibrary;
		private NavScrollingGridDialog			_dialogSelectRoute;
		private NavScrollingGridDialog			_dialogSelectWaypoint;
		private NavGenericDialog				_dialogTides;
		private NavScrollingGridDialog			_dialogTrackLibrary;
		private NavWaypointDetailsDialog		_dialogWaypointDetails;
		private NavScrollingGridDialog			_dialogWaypointLibrary;
		/// <summary>
		/// System.Drawing.Bitmap implements IDisposable, so images dropped from this array keep
		/// their GDI+ resources until they are disposed or finalized.
		/// </summary>
		private System.Drawing.Bitmap[] _Photos;
		private SelectWaypointModeEnum _SelectWaypointMode;
		private Torrimex.Obdatra.Applications.AbstractChart.ITideDiagram _TideDiagram;

		// radar stuff
		private int _OldRadarOpacity;
		/// <summary>
		/// Gain, sea clutter and FTC level are each held as two floats: a live value and a field
		/// with the Preserve suffix. Gain mode and sea mode are paired the same way with their
		/// EventMediatorPublishableEvents enums. Both halves of each pair share a type, so a value
		/// can be copied from one to the other without conversion.
		/// </summary>
		private float _gain;
		private float _gainPreserve;
		private float _seaClutter;
		private float _seaClutterPreserve;
		private float _FTCLevel;
		private float _FTCLevelPreserve;
		/// <summary>
		/// The sea mode and gain mode pairs use separate enum types, SeaModeEnum and GainModeEnum,
		/// so a sea mode cannot be stored in a gain mode field without an explicit cast.
		/// </summary>
		private EventMediatorPublishableEvents.SeaModeEnum _seaModePreserve;
		private EventMediatorPublishableEvents.SeaModeEnum _seaMode;
		private EventMediatorPublishableEvents.GainModeEnum _gainMode;
		private EventMediatorPublishableEvents.GainModeEnum _gainModePreserve;
		private byte seaAuto;
		private bool _RequestToMultiClientsManager;
		/// <summary>
		/// Bearing alignment and zero range offset are held as UpDownValue instead of float. In the
		/// menu list each has a button-click handler, a cancel handler, an OK handler and a change
		/// handler, but no slider handler. Gain, sea clutter and FTC each have a ValueChanged
		/// slider handler.
		/// </summary>
		private UpDownValue _BearingAlignment;
		private UpDownValue _ZeroRangeOffset;
		private bool _RadarOverlayDisabled;

		/// <summary>
		/// Returns the application menu handlers as an ArrayList that carries no keys, so an
		/// entry's position in the list is the only thing tying it to its action. The entries mix
		/// four delegate types: MultiChanged, ValueChanged (the sliders), plain System.EventHandler
		/// (the cancel and close actions) and MultiClicked (the buttons). A consumer must therefore
		/// cast each entry to the type of its slot, or use DynamicInvoke, before calling it. If
		/// building fails, the method returns null instead of a list.
		/// </summary>
		private ArrayList GetApplicationMenuDelegates()
		{
			// The try block covers the construction of every adapter and every confirmation
			// wrapper. If any single constructor throws, the whole array is abandoned, so a list
			// with missing or shifted slots is never returned.
			try
			{
				// Slot order matters. DummyDelegate0 fills three slots, and GoToRadarSettings and
				// DoPortsMarinas each appear twice; these are separate slots, and removing one
				// would shift every later entry down by one. DoGoToWaypoint,
				// DoFollowRouteFromHere, DoFollowRoute and DoGoToHere are first passed with this
				// to ChangeRouteConfirmation, and its EventHandler is then wrapped by the offline
				// adapter. For these four, the confirmation handler sits inside the offline
				// adapter, not outside it. Gain and sea clutter each have mode, slide, cancel, OK,
				// button and close entries; FTC has the same set except mode.
				Delegate[] delegates = new Delegate[]
					{
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DummyDelegate0), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.Return), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.GoToGoToPanel), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.GoToWRTPanel), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.GoToSettingsPanel), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.GoToChartDetailPanel), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.GoToCreateWaypointPanel), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.GoToCreateRoutePanel), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.GoToEditRoutePanel), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.GoToGoToCursorPanel), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.GoToDistancePanel), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.GoToOverlaysPanel), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.GoToShowMARPADataPanel), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.GoToCancelMARPATargetPanel), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoChartView), true).EventHandler, 
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoShowBoat), true).EventHandler, 
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoVesselOffset), true).EventHandler, 
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoOrientation), true).EventHandler, 
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoGuardZone), true).EventHandler, 
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoPredictor), true).EventHandler, 
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoCompass), true).EventHandler, 
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoChartDetail), true).EventHandler, 
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoShadeSafeDepths), true).EventHandler, 
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoChartBoundary), true).EventHandler, 
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoLatLonGrid), true).EventHandler, 
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoLightSectors), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.ReturnToMain), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoRadarOverlay), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoRadarOpacityOK), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoSnapWaypoints), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoWaypointEditMode), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoFinishCreateRoute), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoFinishEditRoute), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new ChangeRouteConfirmation(this,new MultiChangedEventHandler(this.DoGoToWaypoint)).EventHandler,true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoMoveWaypoint), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoHideWaypoint), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.PromptDeleteWaypoint), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoWaypointDetails), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.ReturnFromContextA), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new ChangeRouteConfirmation(this,new MultiChangedEventHandler(this.DoFollowRouteFromHere)).EventHandler,true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoEditRoute), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoHideRoute), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoRemoveRoutePointFromContextB), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoRoutePointDetails), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoRouteDetails), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.ReturnFromContextBC), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new ChangeRouteConfirmation(this,new MultiChangedEventHandler(this.DoFollowRoute)).EventHandler,true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.GoToAdjustWarningZone), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoCancelWarningZone), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoReverseRoute), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.PromptDeleteRoute), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoRemoveWarningZone), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoSetWarningZone), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new ChangeRouteConfirmation(this,new MultiChangedEventHandler(this.DoGoToHere)).EventHandler,true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoCreateWaypointHere), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoCreateRoute), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoObjectInfo), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoQueryChart), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.ReturnFromContextD), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoSelectWaypointToFollow), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoGoToLatLong), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoSelectRouteToFollow), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoCancelFollowRoute), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoNextWaypoint), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoPreviousWaypoint), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoResetXTE), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoReverseActive), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.GoToRadarSettings), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoPortsMarinas), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoShowRouteLibrary), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoRoadsPOI), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoShowWaypointLibrary), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoShowTracksLibrary), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoTrack), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoOtherOverlays), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoOtherChartSettings), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoAddWaypointToEditedRoute), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoRangeBearingMode), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoTidalFlowsCurrents), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DummyDelegate0), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoShowMARPADATA), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoCancelMARPATarget), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoAcquireMARPATarget), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoHideMARPAData), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoDisplayCPA), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoTargetType), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoCancelAllTargets), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.ReturnFromDistance), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.ReturnFromCreateWaypoint), true).EventHandler,
						
						//radar stuff
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.GoToAdjustRadarPanel), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoGainMode), true).EventHandler,
						new OfflineHandlingValueChangedEventHandler(new ValueChangedEventHandler(this.DoGainSlide), true).EventHandler,
						new OfflineHandlingEventHandler(new System.EventHandler(this.DoGainCancel), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoGainOK), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoSeaClutterMode), true).EventHandler,
						new OfflineHandlingValueChangedEventHandler(new ValueChangedEventHandler(this.DoSeaClutterSlide), true).EventHandler,
						new OfflineHandlingEventHandler(new System.EventHandler(this.DoSeaClutterCancel), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoSeaClutterOK), true).EventHandler,
						new OfflineHandlingValueChangedEventHandler(new ValueChangedEventHandler(this.DoFTCLevelSlide), true).EventHandler,
						new OfflineHandlingEventHandler(new System.EventHandler(this.DoFTCLevelCancel), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoFTCLevelOK), true).EventHandler,
						new OfflineHandlingMultiClickedEventHandler(new MultiClickedEventHandler(this.DoBearingAlignmentButtonClick), true).EventHandler,
						new OfflineHandlingEventHandler(new System.EventHandler(this.DoBearingAlignmentCancel), true).EventHandler,
						new OfflineHandlingEventHandler(new System.EventHandler(this.DoBearingAlignmentOK), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoBearingAlignment), true).EventHandler,
						new OfflineHandlingMultiClickedEventHandler(new MultiClickedEventHandler(this.DoGainButtonClick), true).EventHandler,
						new OfflineHandlingMultiClickedEventHandler(new MultiClickedEventHandler(this.DoSeaButtonClick), true).EventHandler,
						new OfflineHandlingMultiClickedEventHandler(new MultiClickedEventHandler(this.DoFTCButtonClick), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoRadarOnOff), true).EventHandler,
						new OfflineHandlingMultiClickedEventHandler(new MultiClickedEventHandler(this.DoRadarOnOffButtonClick), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.ReturnToRadarSettingsPanel), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoPhotoOverlay), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoSafeSoundings), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoChartText), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DummyDelegate0), true).EventHandler,
						new OfflineHandlingMultiClickedEventHandler(new MultiClickedEventHandler(this.DoRadarOpacityOpen), true).EventHandler,
						new OfflineHandlingValueChangedEventHandler(new ValueChangedEventHandler(this.DoRadarOpacityChanged), true).EventHandler,
						new OfflineHandlingEventHandler(new System.EventHandler(this.DoRadarOpacityCancel), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.GoToRadarSettings), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoPortsMarinas), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.GoToInstallationPanel), true).EventHandler,
						new OfflineHandlingMultiClickedEventHandler(new MultiClickedEventHandler(this.DoRangeOffsetButtonClick), true).EventHandler,
						new OfflineHandlingEventHandler(new System.EventHandler(this.DoRangeOffsetCancel), true).EventHandler,
						new OfflineHandlingEventHandler(new System.EventHandler(this.DoRangeOffsetOK), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoRangeOffset), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.ReturnFromInstallationPanel), true).EventHandler,
						new OfflineHandlingEventHandler(new System.EventHandler(this.DoGainClose), true).EventHandler,
						new OfflineHandlingEventHandler(new System.EventHandler(this.DoSeaClose), true).EventHandler,
						new OfflineHandlingEventHandler(new System.EventHandler(this.DoFTCClose), true).EventHandler,
						new OfflineHandlingEventHandler(new System.EventHandler(this.DoRadarOpacityClose), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoDisplayMARPATargets), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoRestoreToFactoryDefaults), true).EventHandler,
						//AIS stuff					
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoAISObjectDetails), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.ReturnFromContextE), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoAISList), true).EventHandler,
						new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.DoAISMessagesList), true).EventHandler
					};

				// new ArrayList(delegates) copies the array's references into a new, resizable
				// list. Adding to or removing from the returned list therefore leaves the local
				// array unchanged. The list's Count equals the number of entries written in the
				// initializer above, duplicates included.
				return new ArrayList(delegates);
			}
			catch (Exception exp)
			{
				// The exception is handed to ExceptionManager.Publish and is not rethrown, so
				// control always continues to the null return below.
				Torrimex.Toolkit.ExceptionManagement.ExceptionManager.Publish(exp);
				// Null, not an empty list, signals failure here. A caller that enumerates or
				// indexes the result without first testing for null will get a
				// NullReferenceException.
				return null;
			}
		}

		// Position Input Dialog delegates
		private ArrayList GetPositionInputDelegates()
		{
			// Unlike the menu builder, this method has no try/catch, so an exception from any
			// constructor reaches the caller. Its first entry, CancelGotoLatLon, is a bare
			// MultiChangedEventHandler with no offline adapter, so invoking it calls the method
			// directly. FindLatLonOnChart and GotoLatLon use the same
			// OfflineHandlingMultiChangedEventHandler wrapping, constructed with true, as the menu
			// entries. All three entries share the MultiChangedEventHandler signature, so a
			// consumer can cast every slot to that one type.
			Delegate[] delegates = new Delegate[]
				{
					new MultiChangedEventHandler(this.CancelGotoLatLon), 
					new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.FindLatLonOnChart), true).EventHandler, 
					new OfflineHandlingMultiChangedEventHandler(new MultiChangedEventHandler(this.GotoLatLon), true).EventHandler
				};

			// The list holds three entries in this order: cancel, find on chart, then go to. As
			// with the menu list, position alone identifies each handler, so reordering the
			// initializer changes which action each slot triggers.
			return new ArrayList(delegates);
		}
	}
}
