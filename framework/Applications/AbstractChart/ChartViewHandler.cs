/*
 * Keeps, for one chart canvas, a stack of views, each paired with an optional interaction handler.
 * It also mirrors routes, user objects and tracks from the shared handlers as shapes on the
 * canvas's layers. The constructor installs itself as the canvas's view handler and subscribes to
 * route, user-object, track, voyage and selection events. Each event rebuilds or removes the
 * affected shapes on the canvas thread through Run, and tells the pane's controller through
 * TellController so its dialogs follow. ShowRouteShape clears a route from all three route layers
 * before re-adding it, so one call moves a route between layers. Dispose undoes every
 * subscription.
 */
using System;
using System.Collections.Generic;
using Torrimex.Obdatra.Applications.Common;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.SharedUI;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.Applications.AbstractChart
{
    /// <summary>
    /// The view stack of a chart canvas (the interaction handler of the topmost view that has one is the
    /// current one) and the shapes of the routes, waypoints and tracks, kept up to date from their handlers:
    /// routes on "Route", the followed one on "ActiveRoute", the one this view edits on "EditRoute" (each
    /// with its point shapes), waypoints on "WayPoint", tracks on "Track".
    /// </summary>
    public class ChartViewHandler : IViewHandler, System.IDisposable
    {
        /// <summary>
        /// Every route layer a route shape can occupy. Removal and searches scan all three, in this
        /// order.
        /// </summary>
        private static readonly string[] RouteLayers = { "ActiveRoute", "Route", "EditRoute" };

        private readonly ChartCanvas _Canvas;
        /// <summary>
        /// Index 0 is the bottom view and the last entry is the top. A null handler marks a view
        /// without its own interaction.
        /// </summary>
        private readonly List<KeyValuePair<ViewDef, InteractionHandler>> _Views = new List<KeyValuePair<ViewDef, InteractionHandler>>();
        /// <summary>
        /// Maps a track id to its shape, so removal needs no layer scan. Only shapes added by
        /// ShowTrackShape are listed.
        /// </summary>
        private readonly Dictionary<Guid, TrackShape> _Tracks = new Dictionary<Guid, TrackShape>();
        /// <summary>
        /// The followed route as last seen. VoyageChanged compares against it to move shapes
        /// between "ActiveRoute" and "Route".
        /// </summary>
        private Guid _CurrentRoute;
        /// <summary>
        /// The last (route, previous point, next point) triple. It starts null, so the first voyage
        /// change always updates the buttons.
        /// </summary>
        private Tuple<Guid, Guid, Guid> _Leg;
        /// <summary>
        /// The route this view edits, or Guid.Empty. ShowRouteShape places this route on
        /// "EditRoute".
        /// </summary>
        private Guid _Editing;

        public ChartViewHandler(ChartCanvas canvas)
        {
            _Canvas = canvas;
            // Lets ChartCanvas.ChartViewHandler return this instance. Dispose clears it only if it
            // still points here.
            canvas.ViewHandler = this;
            // Seeded now, so a voyage change counts as a route switch only when the id really
            // differs.
            _CurrentRoute = SharedModuleManager.VoyageHandler.CurrentRouteID;
            SharedModuleManager.RouteHandler.RouteChanged += RouteChanged;
            SharedModuleManager.RouteHandler.RouteDeleted += RouteDeleted;
            SharedModuleManager.UserObjectHandler.UserObjectChanged += UserObjectChanged;
            SharedModuleManager.UserObjectHandler.UserObjectDeleted += UserObjectDeleted;
            SharedModuleManager.TrackHandler.TrackChanged += TrackChanged;
            SharedModuleManager.TrackHandler.TrackDeleted += TrackDeleted;
            SharedModuleManager.VoyageHandler.VoyageChanged += VoyageChanged;
            SharedModuleManager.SelectionHandler.SelectionChanged += SelectionChanged;
        }

        public Canvas Canvas
        {
            get { return _Canvas; }
        }

        private AbstractUIMediator _UIMediator;
        public AbstractUIMediator UIMediator
        {
            get { return _UIMediator; }
            set { _UIMediator = value; }
        }

        #region View stack

        /// <summary>
        /// Enters a view (entered at the cursor's position); its handler, if any, gets the canvas and
        /// replaces (and resets) the one in use.
        /// </summary>
        public void Push(ViewDef view, InteractionHandler handler)
        {
            // A view pushed without a handler leaves the current handler active. With one, the
            // covered handler is reset before the new one attaches.
            if (handler != null)
            {
                InteractionHandler covered = CurrentInteractionHandler;
                if (covered != null)
                {
                    covered.Reset();
                }
                handler.Attach(_Canvas);
            }
            // The view is stored positioned at the globe point under the mouse.
            _Views.Add(new KeyValuePair<ViewDef, InteractionHandler>(view.At(_Canvas.GetContext().ToGlobe(_Canvas.MousePoint)), handler));
            _Canvas.Redraw();
        }

        public void Pop()
        {
            // Popping an empty stack does nothing. The handler below becomes current through
            // CurrentInteractionHandler without another Attach call.
            if (_Views.Count == 0)
            {
                return;
            }
            InteractionHandler handler = _Views[_Views.Count - 1].Value;
            _Views.RemoveAt(_Views.Count - 1);
            if (handler != null)
            {
                handler.Reset();
            }
            _Canvas.Redraw();
        }

        public ViewDef CurrentView
        {
            get { return _Views.Count == 0 ? null : _Views[_Views.Count - 1].Key; }
        }

        public InteractionHandler CurrentInteractionHandler
        {
            get
            {
                // Searches from the top for the first non-null handler. Example: the stack [A with
                // h1, B with none] yields h1.
                int i = _Views.FindLastIndex(delegate(KeyValuePair<ViewDef, InteractionHandler> v) { return v.Value != null; });
                return i < 0 ? null : _Views[i].Value;
            }
        }

        public int Depth
        {
            get { return _Views.Count; }
        }

        /// <summary>
        /// Position of the view in the stack (0 = bottom), -1 when not in it.
        /// </summary>
        public int Find(string viewID)
        {
            // Returns the lowest view whose name matches.
            return _Views.FindIndex(delegate(KeyValuePair<ViewDef, InteractionHandler> v) { return v.Key.Name == viewID; });
        }

        /// <summary>
        /// The keys go to the menu: a held drag on the chart ends.
        /// </summary>
        public void SetMenuMode(bool menuMode)
        {
            if (menuMode)
            {
                // Only entering menu mode acts; leaving it does nothing here.
                _Canvas.Release();
            }
        }

        public void ReturnToMainMenu()
        {
            // -1 is ChartMode.ChartMode_Normal, the main view. The cast throws if the pane is not
            // a PaneBaseControl.
            UIMediator.Pop((PaneBaseControl)_Canvas.PaneBaseForm, -1);
        }

        #endregion

        #region Selection

        public GlobePoint MarkerPosition
        {
            get { return SharedModuleManager.SelectionHandler.MarkerPosition; }
            set { SharedModuleManager.SelectionHandler.MarkerPosition = value; }
        }

        public void Select(Guid routeID, Guid routePointID, Guid waypointID)
        {
            SharedModuleManager.SelectionHandler.Select(routeID, routePointID, waypointID, true);
            _Canvas.Redraw();
        }

        public void Deselect()
        {
            SharedModuleManager.SelectionHandler.Deselect();
            _Canvas.Redraw();
        }

        /// <summary>
        /// Selects the point of the selected (else the followed) route that lies adjustment points on from
        /// the selected one (clamped to the route) and shows it.
        /// </summary>
        public void BrowseSelectedRoute(int adjustment)
        {
            SelectionHandler selection = SharedModuleManager.SelectionHandler;
            RouteHandler routes = SharedModuleManager.RouteHandler;
            // Falls back to the followed route; with neither route, or an empty one, nothing
            // changes.
            Route route = routes.Route(selection.SelectedRoute);
            if (route == null)
            {
                route = routes.Route(SharedModuleManager.VoyageHandler.CurrentRouteID);
            }
            if (route == null || route.Count == 0)
            {
                return;
            }
            // Long arithmetic keeps the sum from overflowing int, and a negative Index result
            // counts as 0. Example: 5 points, selected index 3, adjustment +4 gives 7, clamped to
            // 4; an adjustment of -10 gives 0.
            long index = Math.Max(0, route.Index(selection.SelectedRoutePoint)) + (long)adjustment;
            RoutePoint point = route.Point((int)Math.Max(0, Math.Min(route.Count - 1, index)));
            Select(route.ID, point.ID, point.WaypointID);
            // Following is switched off first so the new centre is not pulled back to the vessel.
            if (_Canvas.ShowBoat)
            {
                _Canvas.ShowBoat = false;
            }
            _Canvas.Center = point.Position;
        }

        #endregion

        #region Route edit

        /// <summary>
        /// Saves the points of the edited route shape (RouteHandler.FinishEditRoute).
        /// </summary>
        public RouteSaveInfo FinishEditRoute(RouteShape routeShape)
        {
            // A null shape returns null without calling the route handler.
            if (routeShape == null)
            {
                return null;
            }
            int count = routeShape.Count;
            Guid[] ids = new Guid[count];
            GlobePoint[] positions = new GlobePoint[count];
            Guid[] waypoints = new Guid[count];
            for (int i = 0; i < count; i++)
            {
                // Every child must be a RoutePointShape, or the cast throws. The three arrays are
                // filled in the shape's point order and share each index.
                RoutePointShape point = (RoutePointShape)routeShape[i];
                ids[i] = point.RoutePointID;
                positions[i] = point.Position;
                waypoints[i] = point.WaypointID;
            }
            return SharedModuleManager.RouteHandler.FinishEditRoute(routeShape.ID, ids, positions, waypoints, _Canvas.SettingsID);
        }

        /// <summary>
        /// When this view becomes the editor of a route, its shape moves to "EditRoute" and the create
        /// (empty route) or edit panel opens; when the edit ends the shape returns.
        /// </summary>
        private void SelectionChanged(object sender, EventArgs e)
        {
            SelectionHandler selection = SharedModuleManager.SelectionHandler;
            // The edited route counts only when this handler is the editor; an edit in another
            // view reads as Guid.Empty.
            Guid editing = selection.EditedBy == this ? selection.Edited : Guid.Empty;
            // Repeated notifications with the same state do nothing.
            if (editing == _Editing)
            {
                return;
            }
            Guid ended = _Editing;
            // _Editing is updated before either redraw, so the ended route goes back to "Route" or
            // "ActiveRoute" (or off the chart if hidden) rather than to "EditRoute".
            _Editing = editing;
            if (ended != Guid.Empty)
            {
                ShowRouteShape(ended);
            }
            if (editing != Guid.Empty)
            {
                ShowRouteShape(editing);
                IChartController controller = Controller;
                Route route = SharedModuleManager.RouteHandler.Route(editing);
                if (controller == null || route == null)
                {
                    return;
                }
                // An empty route opens the create panel; one with points opens the edit panel.
                // Without a controller or a found route, no panel opens.
                if (route.Count == 0)
                {
                    controller.GoToCreateRouteContextPanel();
                }
                else
                {
                    controller.GoToEditRouteContextPanel(true);
                }
            }
        }

        #endregion

        #region Shapes

        /// <summary>
        /// Puts the route's shape and point shapes on its layer (afresh), if the route is shown, followed or edited here.
        /// </summary>
        public void ShowRouteShape(Guid id)
        {
            // Removal comes first, so a route that fails the test below simply disappears.
            RemoveRouteShape(id);
            Route route = SharedModuleManager.RouteHandler.Route(id);
            bool current = id == SharedModuleManager.VoyageHandler.CurrentRouteID;
            if (route == null || !(route.Display || current || id == _Editing))
            {
                return;
            }
            // Editing takes precedence over following, and following over plain display.
            Layer layer = _Canvas.GetLayer(id == _Editing ? "EditRoute" : current ? "ActiveRoute" : "Route");
            RouteShape shape = new RouteShape(route);
            layer.Add(shape);
            for (int i = 0; i < shape.Count; i++)
            {
                // Point shapes are added to the same layer after the route shape, and
                // individually, so searches and hit tests find them on their own.
                layer.Add(shape[i]);
            }
            _Canvas.Redraw();
        }

        private void RemoveRouteShape(Guid id)
        {
            foreach (string name in RouteLayers)
            {
                Layer layer = _Canvas.GetLayer(name);
                foreach (IShape shape in layer.FindAll())
                {
                    RouteShape route = shape as RouteShape;
                    RoutePointShape point = shape as RoutePointShape;
                    // Route shapes match on their own ID; point shapes match on their parent route
                    // shape's ID.
                    if ((route != null && route.ID == id) || (point != null && point.RouteShape != null && point.RouteShape.ID == id))
                    {
                        layer.Remove(shape);
                    }
                }
            }
            _Canvas.Redraw();
        }

        public void ShowUserObjectShape(Guid id)
        {
            Layer layer = _Canvas.GetLayer("WayPoint");
            // Old shapes for the id are removed first; a missing or hidden user object is only
            // removed.
            RemoveUserObjectShape(id);
            UserObject uo = SharedModuleManager.UserObjectHandler.UserObject(id);
            if (uo != null && uo.Display)
            {
                layer.Add(new UserObjectShape(uo));
            }
            _Canvas.Redraw();
        }

        private void RemoveUserObjectShape(Guid id)
        {
            Layer layer = _Canvas.GetLayer("WayPoint");
            SearchByUserObjectID search = new SearchByUserObjectID(id);
            foreach (IShape shape in layer.FindAll())
            {
                if (search.Match(shape))
                {
                    layer.Remove(shape);
                }
            }
            _Canvas.Redraw();
        }

        public void ShowTrackShape(Guid id)
        {
            RemoveTrackShape(id);
            TrackLocal track = SharedModuleManager.TrackHandler.Track(id);
            if (track != null && track.Display)
            {
                TrackShape shape = new TrackShape(track);
                // Recorded so RemoveTrackShape can find the shape later.
                _Tracks[id] = shape;
                _Canvas.GetLayer("Track").Add(shape);
            }
            _Canvas.Redraw();
        }

        private void RemoveTrackShape(Guid id)
        {
            TrackShape shape;
            // An unknown id only causes a redraw.
            if (_Tracks.TryGetValue(id, out shape))
            {
                _Tracks.Remove(id);
                _Canvas.GetLayer("Track").Remove(shape);
            }
            _Canvas.Redraw();
        }

        /// <summary>
        /// The first waypoint shape containing the position.
        /// </summary>
        public UserObjectShape FirstUserObjectShapeAt(GlobePoint pos)
        {
            IGlobeContext g = _Canvas.GetContext();
            // The first match in layer order wins; null when none contains the position.
            foreach (IShape shape in _Canvas.GetLayer("WayPoint").FindAll())
            {
                UserObjectShape uoShape = shape as UserObjectShape;
                if (uoShape != null && uoShape.Contains(g, pos))
                {
                    return uoShape;
                }
            }
            return null;
        }

        public UserObject FirstUserObjectAt(GlobePoint pos)
        {
            UserObjectShape shape = FirstUserObjectShapeAt(pos);
            // Null when no waypoint shape is at the position.
            return shape == null ? null : shape.GetUserObject();
        }

        /// <summary>
        /// A route point shape on the chart that references the waypoint (null if none).
        /// </summary>
        public IShape WaypointReference(Guid waypointID)
        {
            // Layers are searched in RouteLayers order and the first match is returned.
            return FindOnRouteLayers(new WaypointSearch(waypointID));
        }

        /// <summary>
        /// Moves the route point shapes on the chart that reference the waypoint along with it.
        /// </summary>
        public void LinkVisibleRoutePoints(Guid waypointID, GlobePoint pos)
        {
            WaypointSearch search = new WaypointSearch(waypointID);
            foreach (string name in RouteLayers)
            {
                foreach (IShape shape in _Canvas.GetLayer(name).FindAll())
                {
                    if (search.Match(shape))
                    {
                        // Every referencing point shape moves, not just the first found.
                        shape.Move(pos);
                    }
                }
            }
            _Canvas.Redraw();
        }

        public bool IsWaypointActive(Guid waypointID)
        {
            // Looks up the user object behind the active route point and compares its ID.
            UserObject active = SharedModuleManager.UserObjectHandler.UserObject(SharedModuleManager.RouteHandler.ActiveRoutePoint());
            return active != null && active.ID == waypointID;
        }

        public bool IsWaypointOnChart(Guid waypointID)
        {
            return _Canvas.GetLayer("WayPoint").FindFirst(new SearchByUserObjectID(waypointID)) != null;
        }

        public bool IsWaypointReferenced(Guid waypointID)
        {
            // Counts references held by the route handler, including routes not shown on this
            // chart.
            return SharedModuleManager.RouteHandler.CountWaypointReferences(waypointID) > 0;
        }

        public bool IsRouteOnChart(Guid routeID)
        {
            return FindOnRouteLayers(new SearchByRouteID(routeID)) != null;
        }

        private IShape FindOnRouteLayers(Layer.ISearch search)
        {
            foreach (string name in RouteLayers)
            {
                IShape shape = _Canvas.GetLayer(name).FindFirst(search);
                if (shape != null)
                {
                    return shape;
                }
            }
            return null;
        }

        private class WaypointSearch : Layer.ISearch
        {
            private readonly Guid _ID;

            public WaypointSearch(Guid id)
            {
                _ID = id;
            }

            public bool Match(IShape shape)
            {
                RoutePointShape point = shape as RoutePointShape;
                return point != null && point.WaypointID == _ID;
            }
        }

        #endregion

        #region Handler notifications

        /// <summary>
        /// The controller of the pane showing this canvas, told of changes that its dialogs show.
        /// </summary>
        private IChartController Controller
        {
            get
            {
                // Null when the canvas is not in a PaneBaseControl or its controller is not an
                // IChartController.
                PaneBaseControl pane = _Canvas.PaneBaseForm as PaneBaseControl;
                return pane == null ? null : pane.Controller as IChartController;
            }
        }

        /// <summary>
        /// Runs the update on the canvas's thread.
        /// </summary>
        private void Run(Action update)
        {
            // Posts only when called off the UI thread and the handle exists; otherwise the update
            // runs inline on the calling thread.
            if (_Canvas.InvokeRequired && _Canvas.IsHandleCreated)
            {
                _Canvas.BeginInvoke(update);
            }
            else
            {
                update();
            }
        }

        private void RouteChanged(Guid id)
        {
            // The edited route's shape is left alone while it is being edited, but the controller
            // is still told.
            if (id != _Editing)
            {
                Run(delegate { ShowRouteShape(id); });
            }
            TellController(delegate(IChartController c) { c.UpdateRouteDialog(id); });
        }

        private void RouteDeleted(Guid id)
        {
            // The dialog is removed and then refreshed for the same id.
            Run(delegate { RemoveRouteShape(id); });
            TellController(delegate(IChartController c)
            {
                c.RemoveRouteDialog(id);
                c.UpdateRouteDialog(id);
            });
        }

        private void UserObjectChanged(Guid id)
        {
            Run(delegate { ShowUserObjectShape(id); });
            TellController(delegate(IChartController c) { c.UpdateUserObjectDialog(id); });
        }

        private void UserObjectDeleted(Guid id)
        {
            Run(delegate { RemoveUserObjectShape(id); });
            TellController(delegate(IChartController c)
            {
                c.RemoveUserObjectDialog(id);
                c.UpdateUserObjectDialog(id);
            });
        }

        /// <summary>
        /// Tells the pane's controller of a change once the code that made it is done (as the handler's
        /// cache update reaches it), so that a dialog opened for the new object shows it.
        /// </summary>
        private void TellController(Action<IChartController> tell)
        {
            Action update = delegate
            {
                IChartController controller = Controller;
                if (controller != null)
                {
                    tell(controller);
                }
            };
            // Posts even when already on the UI thread, so the controller runs after the current
            // code finishes. Without a handle it runs at once.
            if (_Canvas.IsHandleCreated)
            {
                _Canvas.BeginInvoke(update);
            }
            else
            {
                update();
            }
        }

        private void TrackChanged(Guid id)
        {
            Run(delegate { ShowTrackShape(id); });
            TellController(delegate(IChartController c) { c.UpdateTrackDialog(id); });
        }

        private void TrackDeleted(Guid id)
        {
            Run(delegate { RemoveTrackShape(id); });
            // Track deletion only refreshes the dialog; no remove call is made.
            TellController(delegate(IChartController c) { c.UpdateTrackDialog(id); });
        }

        /// <summary>
        /// The controller's voyage buttons follow each change of the route followed or of its points around the active
        /// one; when the followed route changes, the old and the new one change layers.
        /// </summary>
        private void VoyageChanged(object sender, EventArgs e)
        {
            VoyageHandler voyage = SharedModuleManager.VoyageHandler;
            // Tuple.Equals compares the three ids. Any change of route, previous point or next
            // point counts, and the first call always differs from the initial null.
            Tuple<Guid, Guid, Guid> leg = Tuple.Create(voyage.CurrentRouteID, voyage.RoutePointOffset(-1), voyage.RoutePointOffset(1));
            if (!leg.Equals(_Leg))
            {
                _Leg = leg;
                Run(delegate
                {
                    IChartController controller = Controller;
                    // Buttons are updated only when the pane has an application menu.
                    if (controller != null && ((PaneBaseControl)_Canvas.PaneBaseForm).ApplicationMenu != null)
                    {
                        controller.UpdateButtonStates();
                    }
                });
            }
            Guid current = voyage.CurrentRouteID;
            // The layers change only when the followed route itself changes.
            if (current == _CurrentRoute)
            {
                return;
            }
            Guid previous = _CurrentRoute;
            _CurrentRoute = current;
            Run(delegate
            {
                // The previous route returns to "Route" or disappears if hidden; the new one goes
                // to "ActiveRoute" unless it is being edited here.
                ShowRouteShape(previous);
                ShowRouteShape(current);
            });
        }

        #endregion

        public void Dispose()
        {
            SharedModuleManager.RouteHandler.RouteChanged -= RouteChanged;
            SharedModuleManager.RouteHandler.RouteDeleted -= RouteDeleted;
            SharedModuleManager.UserObjectHandler.UserObjectChanged -= UserObjectChanged;
            SharedModuleManager.UserObjectHandler.UserObjectDeleted -= UserObjectDeleted;
            SharedModuleManager.TrackHandler.TrackChanged -= TrackChanged;
            SharedModuleManager.TrackHandler.TrackDeleted -= TrackDeleted;
            SharedModuleManager.VoyageHandler.VoyageChanged -= VoyageChanged;
            SharedModuleManager.SelectionHandler.SelectionChanged -= SelectionChanged;
            // Leaves the canvas alone if another view handler has replaced this one.
            if (_Canvas.ViewHandler == this)
            {
                _Canvas.ViewHandler = null;
            }
        }
    }
}
