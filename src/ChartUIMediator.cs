/*
 * Builds a chart application's table of views, each pairing a view id with a panel name and, for
 * some views, a factory for the interaction handler that is active while that view shows. Most
 * factories put a PanIH in front of a mode-specific handler inside a CascadingIH, so panning stays
 * available alongside the mode's own mouse handling. Views without a factory register only a
 * panel. The mediator reaches a pane's view handler through its ChartPaneForm, canvas container
 * and canvas. Two static helpers translate between waypoint and polyline edit modes.
 */
using System.Drawing.Drawing2D;
using Torrimex.Obdatra.Applications.AbstractChart;
using Torrimex.Obdatra.Applications.Common;
using Torrimex.Obdatra.SharedUI.RangeBearing;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.SharedUI;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.UICanvas.InteractionHandlers;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.Common;

namespace Torrimex.Obdatra.Applications.Chart
{
	/// <summary>
	/// Summary description for ChartUIMediator.
	/// </summary>
	public class ChartUIMediator : AbstractUIMediator
	{
		ChartApp	_App;

		public ChartUIMediator( ChartApp app )
		{
			_App = app;
			// Registration runs in the constructor, so the view table is complete before the base
			// mediator looks up any view id.
			SetUp();		
		}

		private void SetUp()
		{
			// Context menu views V1A to V1E only show a panel and install no interaction handler
			// of their own.
			Add( new ViewDef( "V1A", "ContextMenuAPanel" ) );
			Add( new ViewDef( "V1B", "ContextMenuBPanel" ) );
			Add( new ViewDef( "V1C", "ContextMenuCPanel" ) );
			Add( new ViewDef( "V1D", "ContextMenuDPanel" ) );
			Add( new ViewDef( "V1E", "ContextMenuEPanel" ) );
			// V1F and V124 register the same panel name and the same radar target cancel factory
			// under two ids.
			Add( new ViewDef( "V1F", "CancelMARPATargetPanel", new InteractionHandlerCreator( CreateRadarTargetCancelIH ) ) );

			// The main panel is the one view that gets the full pan, zoom and click browser chain.
			Add( new ViewDef( "V101", "MainPanel", new InteractionHandlerCreator( CreateChartBrowserIH ) ) );
			Add( new ViewDef( "V102a", "GoToNoActivePanel") );
			Add( new ViewDef( "V102b", "GoToActivePanel") );
			Add( new ViewDef( "V103", "WaypointsRoutesTracksPanel") ); 
			Add( new ViewDef( "V104", "SettingsPanel") ); 
			Add( new ViewDef( "V105", "ChartDetailPanel") ); 
			Add( new ViewDef( "V106", "CreateWaypointPanel", new InteractionHandlerCreator( CreateCreateUserObjectAtCursorIH ) )); 
			Add( new ViewDef( "V107", "CreateRoutePanel", new InteractionHandlerCreator( CreateRouteIH_Create ) ) ); 
			Add( new ViewDef( "V108", "EditRoutePanel", new InteractionHandlerCreator( CreateRouteIH_Edit ) ) );  
			Add( new ViewDef( "V109", "GoToCursorPanel", new InteractionHandlerCreator( CreateGoToCursorIH ) ) );
			Add( new ViewDef( "V110", "OtherSettingsPanel" ) ); 
			Add( new ViewDef( "V111", "RadarSettingsPanel" ) ); 
			Add( new ViewDef( "V112", "WarningZonePanel", new InteractionHandlerCreator( CreateWarningZoneIH ) ) ); 
			
			Add( new ViewDef( "V116", "OverlaysPanel") ); 

			Add( new ViewDef( "V122", "DistancePanel", new InteractionHandlerCreator( CreateRangeBearingIH ) ) ); 
			Add( new ViewDef( "V123", "MoveWptPanel", new InteractionHandlerCreator( CreateMoveWaypointIH ) ) ); 
			Add( new ViewDef( "V124", "CancelMARPATargetPanel", new InteractionHandlerCreator( CreateRadarTargetCancelIH ) ) );
			Add( new ViewDef( "V125", "ShowMARPADataPanel", new InteractionHandlerCreator( CreateRadarTargetDataIH ) ) );
			Add( new ViewDef( "V126", "EditLockMessage", new InteractionHandlerCreator( CreatePanZoomIH ) ) );
			Add( new ViewDef( "V127", "AcquireMARPATargetPanel", new InteractionHandlerCreator( CreateRadarTargetAcquireIH ) ) );
		}

		/// <summary>
		/// Goes from the view handler's canvas to its pane form, then asks that form for the
		/// navigation dialog with the given id.
		/// </summary>
		private NavDialog GetDialog(IViewHandler vh, string id)
		{
			ChartCanvas		canvas	= (ChartCanvas) vh.Canvas;
			ChartPaneForm	form	= canvas.PaneBaseForm as ChartPaneForm;
			return form.GetNavDialog( id );
		}

		/// <summary>
		/// Matches any shape that is a RangeBearingIH. CreateRangeBearingIH uses it to find a range
		/// and bearing handler already stored as a shape in the Interaction layer.
		/// </summary>
		private class RangeBearingShapeSearch : Layer.ISearch
		{
			public bool Match( IShape shape )
			{
				return shape is RangeBearingIH;
			}

		}

		#region ChartBrowser and other mode - Interaction Handlers

		/// <summary>
		/// main browser IH
		/// </summary>
		/// <param name="vh"></param>
		private InteractionHandler CreateChartBrowserIH( IViewHandler vh )
		{
			// The three handlers go to CascadingIH in pan, zoom, click order. This chain uses the
			// one-argument constructor; the edit-mode chains pass true as a second argument.
			InteractionHandler[] handlers = {new Torrimex.Obdatra.SharedUI.PanIH(), new ChartZoomIH(), new ChartClickIH() };
			return new CascadingIH( handlers );
		}

		private InteractionHandler CreateUserObjectIH( IViewHandler vh)
		{
			return null;
		}
		
		private InteractionHandler CreateWaypointIH( IViewHandler vh )
		{
			return null;
		}

		private InteractionHandler CreateRouteIH_Create( IViewHandler vh )
		{
			return CreateRouteIH( vh, PolylineEditMode.Add );
		}

		private InteractionHandler CreateRouteIH_Edit( IViewHandler vh )
		{
			return CreateRouteIH( vh, PolylineEditMode.Edit );
		}

		/// <summary>
		/// Shared by the create and edit route views, which differ only in the PolylineEditMode
		/// handed to the route editor.
		/// </summary>
		private InteractionHandler CreateRouteIH( IViewHandler vh, PolylineEditMode mode )
		{
			ChartCanvas			canvas	= (ChartCanvas) vh.Canvas;
			Layer				l		= canvas.GetLayer( "EditRoute" );
			// The route editor works on the first RouteShape found in the EditRoute layer.
			RouteShape			rs		= l.FindFirst( new RouteShapeSearch() ) as RouteShape;
			
			// Hide the boat as it obscures part of the EditRoute panel.
			canvas.ShowBoat = false;

			RouteEditIH			rih		= new RouteEditIH( rs, "EditRoute" );
			rih.Snap					= true;
			// The editor starts from the position of the current view.
			rih.CurrentPosition			= vh.CurrentView.Position;
			rih.Mode					= mode;
			rih.ClickHold				= false;
			rih.SelectMultiple			= true;
			rih.MouseOver				= false;
			// Because we don't filter mousemove events
			// (too many points going through the system causes MouseDown to be lost if a MouseMove is running
			rih.RedrawOnMouseMoveEnabled= AppSettingsHelper.RouteEditRubberband;

			InteractionHandler[] handlers = { new Torrimex.Obdatra.SharedUI.PanIH(), rih };
			return new CascadingIH( handlers, true );
		}

		/// <summary>
		/// The range and bearing handler is also a shape in the Interaction layer, so it is reused
		/// when present. Its pivot, history and layer setup happen only on first creation, and
		/// later entries into the view keep the existing measurement.
		/// </summary>
		private InteractionHandler CreateRangeBearingIH( IViewHandler vh )
		{
			ChartCanvas			canvas	= (ChartCanvas) vh.Canvas;
			Layer				l		= canvas.GetLayer( "Interaction" );
			RangeBearingIH		rih		= l.FindFirst( new RangeBearingShapeSearch() ) as RangeBearingIH;
			if( rih == null )
			{
				rih				= new RangeBearingIH();
				rih.Pivot		= true;
				rih.ShowHistory	= true;
				l.Add( rih );
				// The handler is enabled only after it has been added to the layer.
				rih.Enabled		= true;
			}

			InteractionHandler[] handlers = { new Torrimex.Obdatra.SharedUI.PanIH(), rih };
			return new CascadingIH( handlers, true );
		}

		private InteractionHandler CreateGoToCursorIH( IViewHandler vh )
		{
			InteractionHandler[] handlers = { new Torrimex.Obdatra.SharedUI.PanIH(), new GoToCursorIH() };
			return new CascadingIH( handlers, true );
		}

		private InteractionHandler CreateCreateUserObjectAtCursorIH( IViewHandler vh )
		{
			InteractionHandler[] handlers = { new Torrimex.Obdatra.SharedUI.PanIH(), new CreateUserObjectAtCursorIH() };
			return new CascadingIH( handlers, true );
		}
		
		private InteractionHandler CreateMoveWaypointIH( IViewHandler vh )
		{
			InteractionHandler[] handlers = { new Torrimex.Obdatra.SharedUI.PanIH(), new MoveWaypointIH() };
			return new CascadingIH( handlers, true );
		}

		/// <summary>
		/// The warning zone and radar target factories return a single handler built on the canvas,
		/// with no PanIH chained in front.
		/// </summary>
		private InteractionHandler CreateWarningZoneIH( IViewHandler vh )
		{
			ChartCanvas	canvas	= (ChartCanvas) vh.Canvas;
			return new WarningZoneIH( canvas );
		}

		private InteractionHandler CreateRadarTargetCancelIH( IViewHandler vh )
		{
			ChartCanvas canvas = (ChartCanvas) vh.Canvas;
			return new RadarTargetCancelIH( canvas );
		}

		private InteractionHandler CreateRadarTargetAcquireIH( IViewHandler vh )
		{
			ChartCanvas canvas = (ChartCanvas) vh.Canvas;
			return new RadarTargetAcquireIH( canvas );
		}

		private InteractionHandler CreateRadarTargetDataIH( IViewHandler vh )
		{
			ChartCanvas canvas = (ChartCanvas) vh.Canvas;
			return new RadarTargetDataIH( canvas );
		}

		/// <summary>
		/// Used by the edit-lock view: pan and zoom only, without the click handler of the main
		/// browser chain.
		/// </summary>
		private InteractionHandler CreatePanZoomIH(IViewHandler vh)
		{
			InteractionHandler[] handlers = { new Torrimex.Obdatra.SharedUI.PanIH(), new ChartZoomIH() };
			return new CascadingIH( handlers );
		}		
		

		#endregion

		/// <summary>
		/// Move maps to Edit, and any waypoint mode not listed here maps to Default.
		/// </summary>
		public static PolylineEditMode ToPolylineEditMode( WaypointEditMode wem )
		{
			switch( wem )
			{
				// NB The polygon editing modes are NOT treated as special cases internally for route editing
				case WaypointEditMode.Add:			return PolylineEditMode.Add;
				case WaypointEditMode.Split:		return PolylineEditMode.Split;
				case WaypointEditMode.Merge:		return PolylineEditMode.Merge;
				case WaypointEditMode.Move:			return PolylineEditMode.Edit;
				case WaypointEditMode.AddAfter:		return PolylineEditMode.AddAfter;
				default:							return PolylineEditMode.Default;
			}
		}

		/// <summary>
		/// Unlisted polyline modes, Default among them, map to Add. An unlisted waypoint mode W
		/// therefore goes through ToPolylineEditMode(W) = Default and comes back as Add.
		/// </summary>
		public static WaypointEditMode ToWaypointEditMode( PolylineEditMode pem )
		{
			switch( pem )
			{
				// NB The polygon editing modes are NOT treated as special cases internally for route editing
				case PolylineEditMode.Add:			return WaypointEditMode.Add;
				case PolylineEditMode.Split:		return WaypointEditMode.Split;
				case PolylineEditMode.Merge:		return WaypointEditMode.Merge;
				case PolylineEditMode.Edit:			return WaypointEditMode.Move;
				case PolylineEditMode.AddAfter:		return WaypointEditMode.AddAfter;
				default:							return WaypointEditMode.Add;
			}
		}
		

		// ----------------------------------   abstract UI mediator  ----------------------------------

		/// <summary>
		/// (Over ride this method to allow conversion from PaneBaseForm to PaneBaseControl) from the App using this interface.):
		/// Return the "ViewHandler" of the "ChartCanvas" component of the "form"
		/// </summary>
		/// <param name="form"></param>
		/// <returns></returns>
		protected override IViewHandler ViewHandler( PaneBaseControl form )
		{
			// Throws InvalidCastException if the form is not a ChartPaneForm.
			return ((ChartPaneForm)form).CanvasContainer.Canvas.ViewHandler;
		}
	}
}
