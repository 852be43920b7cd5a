using System;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>
    /// What the user has selected (route, route point, waypoint, track, tide station, marker position) and the route
    /// being edited with the view that edits it. SelectionChanged follows every change.
    /// </summary>
    public class SelectionHandler
    {
        private Guid _SelectedRoute;
        private Guid _SelectedRoutePoint;
        private Guid _SelectedWaypoint;
        private Guid _SelectedTrack;
        private Guid _SelectedTide;
        private GlobePoint _MarkerPosition;
        private Guid _Edited;
        private IViewHandler _EditedBy;
        private bool _LocallySelected;

        public event EventHandler SelectionChanged;

        private RouteHandler _Routes;
        internal RouteHandler Routes
        {
            get { return _Routes; }
            set { _Routes = value; }
        }

        /// <summary>
        /// The selected waypoint, else route point, else the marker position (a GlobePoint); null when nothing is.
        /// </summary>
        public IPosition SelectedObject
        {
            get
            {
                IPosition selected = Routes.UserObjects.UserObject(SelectedWaypoint);
                if (selected == null)
                {
                    selected = Routes.FindPoint(SelectedRoutePoint);
                }
                if (selected == null && !MarkerPosition.IsZero)
                {
                    selected = MarkerPosition;
                }
                return selected;
            }
        }

        public Guid SelectedRoute { get { return _SelectedRoute; } set { Set(ref _SelectedRoute, value); } }
        public Guid SelectedRoutePoint { get { return _SelectedRoutePoint; } set { Set(ref _SelectedRoutePoint, value); } }
        public Guid SelectedWaypoint { get { return _SelectedWaypoint; } set { Set(ref _SelectedWaypoint, value); } }
        public Guid SelectedTrack { get { return _SelectedTrack; } set { Set(ref _SelectedTrack, value); } }
        public Guid SelectedTide { get { return _SelectedTide; } set { Set(ref _SelectedTide, value); } }
        public GlobePoint MarkerPosition { get { return _MarkerPosition; } set { Set(ref _MarkerPosition, value); } }
        public Guid Edited { get { return _Edited; } internal set { Set(ref _Edited, value); } }
        public IViewHandler EditedBy { get { return _EditedBy; } set { Set(ref _EditedBy, value); } }
        public bool LocallySelected { get { return _LocallySelected; } set { Set(ref _LocallySelected, value); } }

        /// <summary>
        /// The selected waypoint, else the one the selected route point references. With create, a route point
        /// without one gets a new auto-delete waypoint at its place.
        /// </summary>
        public UserObject GetSelectedUserObject(bool create)
        {
            UserObjectHandler userObjects = Routes.UserObjects;
            UserObject uo = userObjects.UserObject(SelectedWaypoint);
            RoutePoint point = Routes.FindPoint(SelectedRoutePoint);
            if (uo == null && point != null)
            {
                uo = userObjects.UserObject(point.WaypointID);
                if (uo == null && create)
                {
                    uo = userObjects.UserObject(userObjects.Create(point.Position, Routes.GenerateName("_PrefixWaypoint"), null,
                        SpecialUserObject.Waypoint, null, ZoneFlags.None, UserObjectFlags.ShowName, true));
                    Routes.LinkWaypoint(point, uo.ID);
                }
            }
            return uo;
        }

        public void Select(Guid routeID, Guid routePointID, Guid waypointID)
        {
            Select(routeID, routePointID, waypointID, false);
        }

        /// <param name="locally">whether the selection was made here (and other applications are told of it)</param>
        public void Select(Guid routeID, Guid routePointID, Guid waypointID, bool locally)
        {
            _SelectedRoute = routeID;
            _SelectedRoutePoint = routePointID;
            _SelectedWaypoint = waypointID;
            _LocallySelected = locally;
            Changed();
        }

        public void Deselect()
        {
            _MarkerPosition = GlobePoint.Zero;
            _SelectedTide = Guid.Empty;
            _SelectedTrack = Guid.Empty;
            Select(Guid.Empty, Guid.Empty, Guid.Empty, false);
        }

        private void Set<T>(ref T field, T value)
        {
            field = value;
            Changed();
        }

        private void Changed()
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(this, EventArgs.Empty);
            }
        }
    }
}
