using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Torrimex.Obdatra.Common.UnitConversion;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>
    /// The own vessel's voyage: position, heading and vectors (fed by the NMEA replay) and the route it follows.
    /// The active leg runs from its origin (the previous route point, or the vessel where the leg was started or its
    /// cross-track error reset) to the current route point. VoyageChanged follows every change.
    /// </summary>
    public class VoyageHandler
    {
        private const double UnderwayKnots = 0.5;

        private readonly RouteHandler _Routes;
        private readonly Timer _Replay = new Timer();
        private NMEAReader _Reader;
        private bool _PositionValid;
        private bool _HasGround;
        private bool _HasHeadingSensor;
        private Angle _SensorHeading;
        private Guid _OriginID;
        private GlobePoint _Origin;
        private Depth _Depth = Depth.Unknown;
        private Temperature _WaterTemperature = Temperature.Unknown;

        public VoyageHandler(RouteHandler routes)
        {
            _Routes = routes;
            routes.Voyage = this;
            routes.RouteChanged += OnRouteChanged;
            routes.RouteDeleted += delegate(Guid id)
            {
                if (id == CurrentRouteID)
                {
                    AbortVoyage();
                }
            };
            _Replay.Interval = 1000;
            _Replay.Tick += delegate { _Reader.ReplayNext(this); };
        }

        public event EventHandler VoyageChanged;

        private GlobePoint _Position;
        public GlobePoint Position
        {
            get { return _Position; }
            private set { _Position = value; }
        }

        private Vector _Ground;
        public Vector Ground
        {
            get { return _Ground; }
            private set { _Ground = value; }
        }

        private Guid _CurrentRouteID;
        public Guid CurrentRouteID
        {
            get { return _CurrentRouteID; }
            private set { _CurrentRouteID = value; }
        }

        private Guid _CurrentRoutePointID;
        public Guid CurrentRoutePointID
        {
            get { return _CurrentRoutePointID; }
            private set { _CurrentRoutePointID = value; }
        }

        private Guid _CurrentTrackID;
        public Guid CurrentTrackID
        {
            get { return _CurrentTrackID; }
            internal set { _CurrentTrackID = value; }
        }

        private string _NMEAFile;
        public string NMEAFile
        {
            get { return _NMEAFile; }
            set { _NMEAFile = value; }
        }

        /// <summary>
        /// The depth sounder's depth below the surface, Unknown until it reports.
        /// </summary>
        public Depth Depth
        {
            get { return _Depth; }
            internal set { _Depth = value; }
        }

        /// <summary>
        /// The water thermometer's temperature, Unknown until it reports.
        /// </summary>
        public Temperature WaterTemperature
        {
            get { return _WaterTemperature; }
            internal set { _WaterTemperature = value; }
        }

        /// <summary>
        /// The heading sensor's heading, else the course over ground.
        /// </summary>
        public Angle Heading
        {
            get { return _HasHeadingSensor ? _SensorHeading : _HasGround ? Ground.Course : Angle.Zero; }
        }

        public HeadingSourceEnum HeadingSource
        {
            get { return _HasHeadingSensor ? HeadingSourceEnum.S : _HasGround ? HeadingSourceEnum.C : HeadingSourceEnum.U; }
        }

        /// <summary>
        /// Heading and speed through the water (no log here: the speed over ground).
        /// </summary>
        public Vector Water
        {
            get { return new Vector(Heading, Ground.Speed); }
        }

        public bool HasActiveRoute
        {
            get { return CurrentRouteID != Guid.Empty; }
        }

        public bool Underway
        {
            get { return _HasGround && Ground.Speed.InMetersPerSecond > Speed.Knots(UnderwayKnots).InMetersPerSecond; }
        }

        /// <summary>
        /// Whether NMEAFile is being replayed, one fix a second and round again after its end. Setting it starts the
        /// replay (a relative file name is taken from the program's folder) or stops it.
        /// </summary>
        public bool PositionGenerator
        {
            get { return _Replay.Enabled; }
            set
            {
                _Replay.Stop();
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, (NMEAFile == null ? string.Empty : NMEAFile).Trim());
                if (value && File.Exists(path))
                {
                    _Reader = new NMEAReader(path);
                    _Replay.Enabled = _Reader.ReplayNext(this);
                }
            }
        }

        public Distance DistanceToActive
        {
            get { return Leg(delegate(RoutePoint p) { return GlobeCalc.Instance(p.Route.Curve).Length(Position, p.Position); }, Distance.Zero); }
        }

        public Angle BearingToActive
        {
            get { return Leg(delegate(RoutePoint p) { return GlobeCalc.Instance(p.Route.Curve).Course(Position, p.Position); }, Angle.Zero); }
        }

        /// <summary>
        /// Distance of the vessel from the active leg, positive to starboard of it.
        /// </summary>
        public Distance CrossTrackError
        {
            get
            {
                return Leg(delegate(RoutePoint p)
                {
                    IGlobeCalc calc = GlobeCalc.Instance(p.Route.Curve);
                    Angle off = calc.Course(_Origin, Position) - calc.Course(_Origin, p.Position);
                    return Distance.Meters(calc.Length(_Origin, Position).InMeters * Math.Sin(off.InRad));
                }, Distance.Zero);
            }
        }

        public bool HasReliableHeading()
        {
            return _HasHeadingSensor;
        }

        public bool HasReliablePosition()
        {
            return _PositionValid;
        }

        public bool HasReliableGroundVector()
        {
            return _HasGround && _PositionValid;
        }

        public bool HasGroundVector()
        {
            return _HasGround;
        }

        /// <summary>
        /// Stops following; a go-to route is deleted.
        /// </summary>
        public void AbortVoyage()
        {
            Route route = _Routes.Route(CurrentRouteID);
            CurrentRouteID = Guid.Empty;
            CurrentRoutePointID = Guid.Empty;
            if (route != null && route.IsTemporary)
            {
                _Routes.Remove(route, true);
            }
            Changed();
        }

        /// <summary>
        /// Goes on to the route point of the followed route.
        /// </summary>
        public void Follow(Guid routePointID)
        {
            Route route = _Routes.Route(CurrentRouteID);
            RoutePoint point = route == null ? null : route.Point(routePointID);
            if (point != null)
            {
                Activate(point);
            }
        }

        public void FollowNext()
        {
            Follow(RoutePointOffset(1));
        }

        public void FollowPrevious()
        {
            Follow(RoutePointOffset(-1));
        }

        /// <summary>
        /// Follows the route from the route point (from its first point when none is given); false when there is no
        /// such route or point. A go-to route followed before is deleted.
        /// </summary>
        public bool FollowRoute(Guid routeID, Guid routePointID)
        {
            Route route = _Routes.Route(routeID);
            RoutePoint point = route == null ? null : routePointID == Guid.Empty ? route.Point(0) : route.Point(routePointID);
            if (point == null)
            {
                return false;
            }
            Route previous = _Routes.Route(CurrentRouteID);
            CurrentRouteID = routeID;
            if (previous != null && previous != route && previous.IsTemporary)
            {
                _Routes.Remove(previous, true);
            }
            Activate(point);
            return true;
        }

        /// <summary>
        /// Goes to the position: follows a new one-point go-to route.
        /// </summary>
        public void GoToPosition(GlobePoint pos)
        {
            FollowRoute(_Routes.CreateTemporaryRoute(pos).ID, Guid.Empty);
        }

        /// <summary>
        /// After a route point was dragged to pos: a go-to point moves there, and when the active point lies there
        /// newOrigin starts the active leg at the vessel.
        /// </summary>
        public void MoveActive(GlobePoint pos, bool newOrigin)
        {
            RoutePoint point = _Routes.ActiveRoutePoint();
            if (point == null)
            {
                return;
            }
            if (point.Route.IsTemporary)
            {
                _Routes.MoveRoutePoint(point.Route.ID, point.ID, pos);
            }
            if (newOrigin && point.Position.ExactlyEquals(pos))
            {
                SetOrigin(null);
            }
            Changed();
        }

        /// <summary>
        /// Starts the active leg at the vessel's position.
        /// </summary>
        public void ResetXTE()
        {
            SetOrigin(null);
            Changed();
        }

        /// <summary>
        /// The route point offset places from the current one in the followed route, Guid.Empty past its ends.
        /// </summary>
        public Guid RoutePointOffset(int offset)
        {
            Route route = _Routes.Route(CurrentRouteID);
            RoutePoint point = route == null ? null : route.Point(route.Index(CurrentRoutePointID) + offset);
            return point == null ? Guid.Empty : point.ID;
        }

        public string GetStateString()
        {
            StringBuilder state = new StringBuilder();
            state.AppendFormat(NauticalFormatProvider.Instance, "Pos {0:0.00000} {1:0.00000} {2}; SOG {3:ns.Speed[0.0]} COG {4:000} HDG {5:000} {6}{7}",
                Position.LatDeg, Position.LonDeg, _PositionValid ? "valid" : "invalid", Ground.Speed.InMetersPerSecond,
                Ground.Course.InDeg, Heading.InDeg, HeadingSource, Underway ? " underway" : string.Empty);
            RoutePoint point = _Routes.ActiveRoutePoint();
            if (point != null)
            {
                state.AppendFormat(CultureInfo.InvariantCulture, "; {0} w{1}/{2} DTW {3:0}m BTW {4:000} XTE {5:0}m",
                    point.Route.Name, point.Route.Index(point.ID) + 1, point.Route.Count, DistanceToActive.InMeters, BearingToActive.InDeg, CrossTrackError.InMeters);
            }
            if (PositionGenerator)
            {
                state.Append("; NMEA ").Append(NMEAFile);
            }
            return state.ToString();
        }

        internal void SetFix(GlobePoint pos, bool valid, Vector? ground)
        {
            Position = pos;
            _PositionValid = valid;
            _HasGround = ground.HasValue;
            Ground = ground.GetValueOrDefault();
            Changed();
        }

        internal void SetHeading(Angle heading)
        {
            _SensorHeading = heading;
            _HasHeadingSensor = true;
            Changed();
        }

        private T Leg<T>(Func<RoutePoint, T> measure, T none)
        {
            RoutePoint point = _Routes.ActiveRoutePoint();
            return point == null ? none : measure(point);
        }

        private void Activate(RoutePoint point)
        {
            CurrentRouteID = point.Route.ID;
            CurrentRoutePointID = point.ID;
            SetOrigin(point.Route.Point(point.Route.Index(point.ID) - 1));
            Changed();
        }

        private void SetOrigin(RoutePoint point)
        {
            _OriginID = point == null ? Guid.Empty : point.ID;
            _Origin = point == null ? Position : point.Position;
        }

        private void OnRouteChanged(Guid routeID)
        {
            Route route = _Routes.Route(routeID);
            if (routeID != CurrentRouteID || route == null)
            {
                return;
            }
            int index = route.Index(CurrentRoutePointID);
            int origin = route.Index(_OriginID);
            if (index < 0)
            {
                Activate(route.Point(Math.Min(origin + 1, route.Count - 1)));
            }
            else if (origin == index + 1)
            {
                Activate(route.Point(origin));
            }
            else
            {
                if (origin >= 0)
                {
                    _Origin = route.Point(origin).Position;
                }
                Changed();
            }
        }

        private void Changed()
        {
            if (VoyageChanged != null)
            {
                VoyageChanged(this, EventArgs.Empty);
            }
        }
    }
}
