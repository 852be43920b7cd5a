/*
 * Creates and tears down chart panes and checks whether the chart service can be used. Initialise
 * fills a pool of six view names, creates the UI mediator and registers the app with the settings
 * manager; it must run before any pane is delivered. DeliverPaneChild takes a name from the pool,
 * builds a CMap canvas with its symbol layers, attaches it to the chart handler, a view handler
 * and AIS, and wraps it in a ChartPaneForm. DestroyCanvas undoes those steps and returns the name
 * to the pool. GetAppUnavailableReason tries suspending and resuming the chart, tides and 3D
 * handlers when the chart handler is unavailable.
 */
using System.Windows.Forms;
using System.Collections;

using Torrimex.Obdatra.Applications.AbstractChart;
using Torrimex.Obdatra.Applications.Chart.CMap;
using Torrimex.Obdatra.Common;
using Torrimex.Obdatra.EventMediator;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.SharedLocalModules.AIS;
using Torrimex.Obdatra.SharedUI;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.ServerStatusTracking;
using Torrimex.Toolkit.SettingsPanel;

namespace Torrimex.Obdatra.Applications.Chart
{
    public sealed class ChartApp : Common.ApplicationBase
    {
        private ChartUIMediator _UIMediator;
        /// <summary>
        /// Maps each canvas view name to its ChartViewHandler; Attach adds the entry and Detach
        /// removes it.
        /// </summary>
        private IDictionary _Views;

        /// <summary>
        /// Pool of view names shared by all panes; a name is popped per delivered pane and pushed
        /// back by DestroyCanvas, so Pop throws when all six names are in use.
        /// </summary>
        private Stack _Names = new Stack(6);
        /// <summary>
        /// Settings ID used for a new pane whose own view ID has no chart settings; updated
        /// whenever a pane arrives with a known ID or SetLastChartView is called.
        /// </summary>
        private string _LastSettingsID = ChartHandler.Unshared;
        private bool _Disposed = false;

        public ChartApp() : base()
        {
        }

        public ChartUIMediator UIMediator
        {
            get { return _UIMediator; }
        }

        public override void Initialise()
        {
            _Views = new System.Collections.Specialized.HybridDictionary();
            // With i starting at 6, the post-decrement pushes View5 down to View0, leaving View0
            // on top so the first pane gets View0.
            int i = 6;
            while (i-- > 0)
                _Names.Push("View" + i);

            _UIMediator = new ChartUIMediator(this);
            
            SettingsManager.Instance.Register(this);
        }

        public override Common.AppUnavailableReason GetAppUnavailableReason(Common.ChangePaneContentsEventArgs paneArgs)
        {
            // Offline is reported before the handlers are touched, so no recycle happens without
            // the server.
            if (!NodeStatusRegister.Instance.Online)
            {
                return Common.AppUnavailableReason.ServerError;
            }

            bool wasAvailable = SharedModuleManager.ChartHandler.Available;
            TraceLogFilter.WriteLine(
                "## Recycle C-Map - before: available={0}", wasAvailable);
            // Recycle: all three handlers are suspended before any is resumed, and only
            // ChartHandler's availability afterwards decides the result.
            if (!wasAvailable)
            {
                SharedModuleManager.ChartHandler.Suspend();
                SharedModuleManager.TidesHandler.Suspend();
                SharedModuleManager.Chart3DHandler.Suspend();

                SharedModuleManager.ChartHandler.Resume();
                SharedModuleManager.TidesHandler.Resume();
                SharedModuleManager.Chart3DHandler.Resume();

                if (!SharedModuleManager.ChartHandler.Available)
                {
                    TraceLogFilter.WriteLine(
                        "## Recycle C-Map - after: still not available");
                    return Common.AppUnavailableReason.ChartHandlerNotAvailable;
                }
            }
            
            // Also reached when the chart was already available, in which case no recycle took
            // place.
            TraceLogFilter.WriteLine(
                "## Recycle C-Map - after: chart available");
            return Common.AppUnavailableReason.Available;
        }

        protected override Common.PaneBaseControl DeliverPaneChild(Common.ChangePaneContentsEventArgs paneArgs)
        {
            ChartCanvasContainer container = new ChartCanvasContainer();
            string viewName = (string)_Names.Pop();

            ChartCanvas canvas = new CMapCanvas(viewName, SharedModuleManager.ChartHandler.Implementation);
            SetUpLayers(canvas);
            container.Canvas = canvas;
            container.Dock = DockStyle.Fill;
            
            SettingsManager.Instance.Register(canvas);

            // Example: a pane asking for view "A" that has settings makes "A" the remembered ID; a
            // following pane asking for an unknown ID is attached with "A".
            string id = paneArgs.View;
            if (SharedModuleManager.ChartHandler.Settings(id) == null)
                id = _LastSettingsID;
            else
                _LastSettingsID = id;

            // Attach registers the view handler before the settings and azimuth steps below read
            // the canvas.
            this.Attach(canvas, id);

            // Use the fixed range zoom settings to initialise the view mode.
            (canvas.Settings as CMapSettings).ApplyFixedSettings();
            // Use canvas azimuth to copy back to PPI azimuth (e.g. always 
            // forced to zero by power management....
            canvas.PPI.CanvasAzimuth = canvas.Azimuth;
            // With the radar overlay on, the chart range is matched to the current radar range.
            if (canvas.RadarOverlayActive)
            {
                canvas.AdjustToRadarRange(SharedModuleManager.RadarHandler.Range);
            }

            // Paired with DetachCanvas in DestroyCanvas.
            SharedModuleManager.AISHandler.AttachCanvas(canvas);

            ChartPaneForm pf = new ChartPaneForm(this);
            pf.CanvasContainer = container;
            pf.Controller = new ChartController(pf, this);

            canvas.SetRBInfo(pf);

            // Every new pane starts on the base view "V101" in the mediator.
            _UIMediator.PushBase(pf, "V101");
            return pf;
        }

        public void  SetLastChartView(string settingsID)
        {
            _LastSettingsID = settingsID;
        }

        /// <summary>
        /// Reverses DeliverPaneChild: settings registration, view handler and chart handler
        /// attachment, AIS attachment, then returns the view name to the pool for reuse.
        /// </summary>
        public void DestroyCanvas(ChartCanvas canvas)
        {
            SettingsManager.Instance.Unregister(canvas);
            this.Detach(canvas);
            SharedModuleManager.AISHandler.DetachCanvas(canvas);
            _Names.Push(canvas.ViewName);
        }

        protected override bool HasActiveX()
        {
            return true;
        }

        /// <summary>
        /// Links the canvas to the chart handler, creates a view handler keyed by view name and
        /// subscribes it to events; when online, it replays every user object, route and track
        /// already displayed so the new view shows them at once.
        /// </summary>
        private void Attach(ChartCanvas canvas, string chartSettingsID)
        {
            SharedModuleManager.ChartHandler.Attach(canvas, chartSettingsID);

            ChartViewHandler viewHandler = new ChartViewHandler(canvas);
            viewHandler.UIMediator = _UIMediator;
            _Views[canvas.ViewName] = viewHandler;
            EventMediatorFacade.Subscribe(viewHandler, true);

            canvas.SetDiagnosticsTool(new Diagnostics(canvas));

            if (NodeStatusRegister.Instance.Online)
            {
                foreach (System.Guid uoID in SharedModuleManager.UserObjectHandler.GetDisplayedUserObjectIDs())
                {
                    viewHandler.ShowUserObjectShape(uoID);
                }

                foreach (System.Guid routeID in SharedModuleManager.RouteHandler.GetDisplayedRouteIDs())
                {
                    viewHandler.ShowRouteShape(routeID);
                }

                foreach (System.Guid trackID in SharedModuleManager.TrackHandler.GetDisplayedTrackIDs())
                {
                    viewHandler.ShowTrackShape(trackID);
                }
            }

        }
        
        private void Detach(ChartCanvas canvas)
        {
            // A null or invalid canvas is skipped, leaving its view handler in _Views.
            if ((canvas == null) || (!canvas.IsValid))
                return;

            // The entry is removed before the handler is unsubscribed and disposed.
            ChartViewHandler viewHandler = _Views[canvas.ViewName] as ChartViewHandler;
            _Views.Remove(canvas.ViewName);

            EventMediatorFacade.Unsubscribe(viewHandler);
            viewHandler.Dispose();
            
            SharedModuleManager.ChartHandler.Detach(canvas);
        }

        /// <summary>
        /// Fills named canvas layers: window symbols (scale, depth units, optional master indicator
        /// when feature "+MI" is on, horizontal pan zone), the guard zone, and vessel symbols. One
        /// predictor symbol with minute marks is shared by the boat symbol and the boat lines.
        /// </summary>
        private void SetUpLayers(ChartCanvas canvas)
        {   
            Layer window = canvas.GetLayer("Window");
            window.Add(new ScaleSymbol(canvas));
            window.Add(new DepthUnitIndicator(canvas));
            if (AppSettingsHelper.Feature( "+MI" ))
            {
                window.Add(new MasterIndicator(canvas));
            }
            window.Add(new PanZone(canvas, ZoomOptions.Horizontal));

            Layer zone = canvas.GetLayer("Zone");
            zone.Add(new GuardZoneSymbol(canvas));

            Torrimex.Obdatra.SharedUI.PredictorSymbol ps = new PredictorSymbolForChart(canvas);
            ps.MinuteMarks = true;

            Layer vessel = canvas.GetLayer("Vessel");
            vessel.Add(new NavigationSymbol());

            vessel.Add(new BoatShapeSelector(new ShapeIndex(canvas.BoatSymbol),
                                             new BoatSymbol(canvas, ps),
                                             new BoatLines(canvas, ps)));      
        }

        protected override void Dispose(bool appCall)
        {
           // The flag makes repeated Dispose calls do nothing; the second unregister matches the
           // Register in Initialise.
           if (!_Disposed)
           {
              _Disposed = true;
              base.Dispose(appCall);
              _Views.Clear();
              _Views = null;

              SettingsManager.Instance.Unregister(this);
           }
        }

        public override string ToString()
        {
            return "ChartApp";
        }

    }
}
