/*
 * Builds a chart canvas with a fixed set of named layers, three debug shapes and a viewport. Every
 * settings read goes through the chart handler's settings for the current SettingsID, looked up
 * afresh each time. Zoom, pan, resize and radar-range requests change MapScale and Center.
 * FollowVessel then reapplies the orientation setting and, when following, recentres on the
 * vessel. Voyage changes arrive through the voyage handler's event, are moved onto the UI thread,
 * and feed whichever info sinks the Set…Info methods supplied; a sink left null is skipped. The
 * constructor's event subscription is undone in Dispose.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Obdatra.Applications.AbstractChart.Info;
using Torrimex.Obdatra.Common.UnitConversion;
using Torrimex.Obdatra.EventMediator;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.SharedUI.RangeBearing;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Toolkit.LanguageTranslation;
using Orientation = Torrimex.Obdatra.SharedLocalModules.Orientation;

namespace Torrimex.Obdatra.Applications.AbstractChart
{
    /// <summary>
    /// A chart view: the canvas with the standard layers, its settings (those of SettingsID), the view
    /// the user drives (zoom, pan, following the vessel) and the information it feeds to the info bar.
    /// </summary>
    public class ChartCanvas : Canvas, IMapCanvas, ISharedTargetUISettings
    {
        /// <summary>
        /// Largest scale denominator. UserInitiatedZoom clamps to it, and UpdateChartInfo reports
        /// ScaleState.Min at or above it.
        /// </summary>
        public const double MaxZoomOut = 100000000;
        /// <summary>
        /// Inverse of GlobeContext.MetersPerPixel. Resolution divides it by MapScale, and
        /// AdjustToRadarRange multiplies by it to turn metres into a scale.
        /// </summary>
        private const double DotsPerMeter = 1 / GlobeContext.MetersPerPixel;
        /// <summary>
        /// Layers are added in this order, and GetLayer in this class and in ChartViewHandler looks
        /// them up by these exact strings ("Debug", "Track", "Vessel", "WayPoint", the route
        /// layers). Renaming one breaks those lookups.
        /// </summary>
        private static readonly string[] LayerNames = { "Window", "Debug", "Zone", "Track", "Route", "ActiveRoute", "WayPoint", "EditRoute", "AIS", "Vessel", "Info", "Interaction" };

        /// <summary>
        /// Starts as the unshared group until the SettingsID setter assigns another id.
        /// </summary>
        private string _SettingsID = ChartHandler.Unshared;
        private IPositionInfo _PositionInfo;
        private IChartInfo _ChartInfo;
        private IVoyageInfo _VoyageInfo;
        private IDiagnostics _Diagnostics;
        private bool _RadarOverlayActive;
        /// <summary>
        /// Set by OnMouseEnter and OnMouseLeave. CursorZoomCenter uses it to choose between the
        /// mouse point and the client centre.
        /// </summary>
        private bool _MouseInside;

        /// <summary>
        /// The layers must exist before GetLayer("Debug") runs, so the loop comes first. The voyage
        /// subscription made here is removed in Dispose.
        /// </summary>
        protected ChartCanvas(string viewName)
        {
            _ViewName = viewName;
            _PPI = new PPIOverlay();
            _Viewport = new ChartViewport(this);
            foreach (string name in LayerNames)
            {
                Add(new Layer(name));
            }
            Layer debug = GetLayer("Debug");
            debug.Add(new CenterSymbolForChart(this));
            debug.Add(new CounterSymbol());
            debug.Add(new GeoSymbol());
            SharedModuleManager.VoyageHandler.VoyageChanged += VoyageChanged;
        }

        /// <summary>
        /// The smallest scale denominator the user can zoom in to.
        /// </summary>
        public static double MaxZoomIn
        {
            // UserInitiatedZoom clamps to this value. AlreadyMaxZoomIn and the ScaleState.Max test
            // compare against it.
            get { return 500; }
        }

        private readonly string _ViewName;
        public string ViewName
        {
            get { return _ViewName; }
        }

        /// <summary>
        /// The chart settings group the canvas shows; the active view tells when its show-boat state changes with it.
        /// </summary>
        public string SettingsID
        {
            get { return _SettingsID; }
            set
            {
                // ShowBoat comes from the settings of the current id, so it is read before the id
                // changes. Example: the old group follows the vessel and the new one does not;
                // showBoat is true and ShowBoat is now false, so an event carrying false and the
                // new id is published, but only for the active view.
                bool showBoat = ShowBoat;
                _SettingsID = value;
                // Reapplies every setting of the new group: radar opacity, track layer visibility,
                // boat symbol, following and info bar.
                SettingChanged(null);
                if (showBoat != ShowBoat && ViewName == SharedModuleManager.ChartHandler.ActiveViewName)
                {
                    EventMediatorFacade.Publish(new ShowBoatEventArgs(ShowBoat, value));
                }
            }
        }

        public IChartSettings Settings
        {
            // Not cached, so every flag getter below reflects the group's values at the moment it
            // is read.
            get { return SharedModuleManager.ChartHandler.Settings(SettingsID); }
        }

        public ChartViewHandler ChartViewHandler
        {
            get { return ViewHandler as ChartViewHandler; }
        }

        private readonly PPIOverlay _PPI;
        public PPIOverlay PPI
        {
            get { return _PPI; }
        }

        private readonly ChartViewport _Viewport;
        public ChartViewport Viewport
        {
            get { return _Viewport; }
        }

        private IRangeBearingInfo _RangeBearingInfo;
        public IRangeBearingInfo RangeBearingInfo
        {
            get { return _RangeBearingInfo; }
            private set { _RangeBearingInfo = value; }
        }

        public virtual ITideDiagram TideDiagram
        {
            get { return null; }
        }

        public bool IsValid
        {
            // Becomes false as soon as disposal starts, not only after it finishes.
            get { return !IsDisposed && !Disposing; }
        }

        /// <summary>
        /// Screen pixels per metre on the ground at the centre.
        /// </summary>
        public double Resolution
        {
            // Pixels per metre fall as the denominator grows. Doubling MapScale from 1000 to 2000
            // halves Resolution.
            get { return DotsPerMeter / MapScale; }
        }

        /// <summary>
        /// Scale factor of one zoom step.
        /// </summary>
        public double ZoomFactor
        {
            get { return 2.0; }
        }

        public int BoatSymbol
        {
            // The vessel graphics enum value is used as the index for the boat shape selector,
            // which SettingChanged applies.
            get { return (int)Settings.VesselGraphics; }
        }

        public string DepthUnitLabel
        {
            // Yields the translated word for depth followed by the trimmed depth unit symbol in
            // parentheses.
            get { return string.Format("{0} ({1})", LT.Get("Depth"), NauticalFormatProvider.Instance.GetUnitInfo("Depth").Symbol.Trim()); }
        }

        /// <summary>
        /// Whether the chart keeps the vessel in view (the setting of SettingsID; every canvas of that id follows).
        /// </summary>
        public bool ShowBoat
        {
            get { return Settings.ShowBoat; }
            set
            {
                // Must be computed before the write, because afterwards Settings.ShowBoat already
                // equals value. The write goes through the group's dispatcher, so every canvas
                // sharing SettingsID follows, and the event fires only on a real change.
                bool changed = value != Settings.ShowBoat;
                SharedModuleManager.ChartHandler.Dispatcher(SettingsID).ShowBoat = value;
                if (changed)
                {
                    EventMediatorFacade.Publish(new ShowBoatEventArgs(value, SettingsID));
                }
            }
        }

        public bool ObjectInfo { get { return Settings.ObjectInfo; } }
        public bool GuardZone { get { return Settings.GuardZone; } }
        public bool GuardZoneOnHeading { get { return Settings.Orientation == Orientation.VesselHeading; } }
        public bool MarpaTargets { get { return Settings.ShowMarpaTargets; } }
        public bool ShowTargetHistory { get { return Settings.ShowMarpaTargetData; } }
        public bool ShowCPA { get { return Settings.ShowCPA; } }
        public bool TidesCurrents { get { return Settings.TidesCurrents; } }
        public bool RoadsPOI { get { return Settings.RoadsPOI; } }
        public bool GMDSSAreas { get { return Settings.GMDSSAreas; } }
        public bool SARStations { get { return Settings.SARStations; } }
        public bool Terrain { get { return Settings.Terrain; } }

        /// <summary>
        /// Whether the radar picture is shown now (the preference is the setting).
        /// </summary>
        public bool RadarOverlayActive
        {
            get { return _RadarOverlayActive; }
            set
            {
                // The canvas is attached to the radar target handler only when the overlay turns
                // on and the target setting is on. Turning it off only stores the flag and
                // redraws.
                _RadarOverlayActive = value;
                if (value && MarpaTargets)
                {
                    SharedModuleManager.RadarTargetHandler.AttachCanvas(this);
                }
                Redraw();
            }
        }

        public bool RadarOverlayPreference
        {
            get { return Settings.RadarOverlay; }
        }

        /// <summary>
        /// Scales the chart so that the radar range reaches from the centre to the nearer edge.
        /// </summary>
        public void AdjustToRadarRange(Distance range)
        {
            // A non-positive range leaves the view unchanged. The result is not clamped to
            // MaxZoomIn or MaxZoomOut.
            if (range.InMeters > 0)
            {
                // Half the shorter client side, at least 1 so a zero-size canvas does not divide
                // by zero. Example: an 800×600 canvas with a 1852 m range gives pixels = 300 and
                // MapScale = 1852 × DotsPerMeter / 300.
                double pixels = Math.Max(1, Math.Min(ClientSize.Width, ClientSize.Height) / 2.0);
                MapScale = range.InMeters * DotsPerMeter / pixels;
                // Recentres on the vessel (if following) at the new scale.
                FollowVessel();
            }
        }

        public bool AlreadyMaxZoomIn(double factor)
        {
            // Only zoom-in factors (below 1) are refused, and only once MapScale is at or below
            // 500; zooming out is always allowed here.
            return factor < 1 && MapScale <= MaxZoomIn;
        }

        /// <summary>
        /// The screen rectangle covering the route's points.
        /// </summary>
        public Rectangle BoundingBox(Route route)
        {
            // An empty route returns Rectangle.Empty. The first point seeds the box, so the empty
            // rectangle's origin (0,0) is never unioned in.
            Rectangle box = Rectangle.Empty;
            for (int i = 0; i < route.Count; i++)
            {
                Point p = GetContext().ToDev(route.Point(i).Position);
                Rectangle r = new Rectangle(p, new Size(1, 1));
                // Each point counts as a 1×1 pixel rectangle, so a single point yields a box of
                // that size.
                box = i == 0 ? r : Rectangle.Union(box, r);
            }
            return box;
        }

        /// <summary>
        /// The centre of the rectangle and the magnification that makes it fill the canvas.
        /// </summary>
        public void GetBestFit(Rectangle bound, out GlobePoint center, out double scale)
        {
            center = GetContext().ToGlobe(new Point(bound.X + bound.Width / 2, bound.Y + bound.Height / 2));
            // The smaller of the two ratios makes the box fit both ways, and Max(1, …) guards
            // against a zero-sized box. Example: client 800×600 and box 200×100 give min(4, 6) =
            // 4.
            scale = Math.Min(ClientSize.Width / (double)Math.Max(1, bound.Width), ClientSize.Height / (double)Math.Max(1, bound.Height));
        }

        public void SetView(double scale, GlobePoint center, Angle azimuth)
        {
            // Sets scale, centre and azimuth in that order, without clamping or following.
            MapScale = scale;
            Center = center;
            Azimuth = azimuth;
        }

        public Point CursorZoomCenter()
        {
            return _MouseInside ? MousePoint : new Point(ClientSize.Width / 2, ClientSize.Height / 2);
        }

        public Point GetVesselZoomCenter(double factor)
        {
            // The vessel's current position mapped to device pixels under the present view.
            return GetContext().ToDev(SharedModuleManager.VoyageHandler.Position);
        }

        /// <summary>
        /// Multiplies the scale by the factor (below 1 zooms in), keeping the chart point under focus in place.
        /// </summary>
        public void UserInitiatedZoom(double factor, Point focus)
        {
            IGlobeContext g = GetContext();
            // The chart point under the focus is captured before the scale changes.
            GlobePoint anchor = g.ToGlobe(focus);
            // Clamped to the range 500 to 100000000. Example: MapScale 600 × 0.5 = 300 becomes
            // 500.
            MapScale = Math.Max(MaxZoomIn, Math.Min(MaxZoomOut, MapScale * factor));
            Point moved = g.ToDev(anchor);
            // The anchor's drift from the focus is added to the client centre, so the anchor
            // returns under the focus. Example: client 800×600, focus (100,100), anchor now at
            // (50,60): the new Center is the globe point at (350,260).
            Center = g.ToGlobe(new Point(ClientSize.Width / 2 + moved.X - focus.X, ClientSize.Height / 2 + moved.Y - focus.Y));
        }

        /// <summary>
        /// Moves the view a quarter of the canvas towards the area; the chart stops following the vessel.
        /// </summary>
        public void UserInitiatedPan(CanvasArea area)
        {
            // Going through the ShowBoat setter turns following off for the whole group and
            // publishes the event, so FollowVessel no longer pulls the view back.
            if (ShowBoat)
            {
                ShowBoat = false;
            }
            // A quarter of the client size from the centre. Example: height 600 moves Up by 150
            // pixels. Any other area leaves the point at the centre.
            Point c = new Point(ClientSize.Width / 2, ClientSize.Height / 2);
            switch (area)
            {
                case CanvasArea.Up: c.Y -= ClientSize.Height / 4; break;
                case CanvasArea.Down: c.Y += ClientSize.Height / 4; break;
                case CanvasArea.Left: c.X -= ClientSize.Width / 4; break;
                case CanvasArea.Right: c.X += ClientSize.Width / 4; break;
            }
            Center = GetContext().ToGlobe(c);
        }

        public void EndPan()
        {
            Redraw();
        }

        public void HasResized()
        {
            // The offset vessel position depends on ClientSize, so following is reapplied after a
            // resize.
            FollowVessel();
            Redraw();
        }

        public virtual ChartObjectInfo QuickInfo(GlobePoint pos, bool flag)
        {
            // The base versions return empty text and no images; chart types override them.
            return new ChartObjectInfo(string.Empty, new Bitmap[0]);
        }

        public virtual ChartObjectInfo FullInfo(GlobePoint pos)
        {
            return new ChartObjectInfo(string.Empty, new Bitmap[0]);
        }

        public void SetPositionInfo(IPositionInfo info)
        {
            _PositionInfo = info;
        }

        public void SetChartInfo(IChartInfo info)
        {
            _ChartInfo = info;
        }

        public void SetVoyageInfo(IVoyageInfo info)
        {
            _VoyageInfo = info;
        }

        public void SetRBInfo(IRangeBearingInfo info)
        {
            RangeBearingInfo = info;
        }

        public void SetDiagnosticsTool(IDiagnostics diagnostics)
        {
            _Diagnostics = diagnostics;
        }

        public string CheckConsistency()
        {
            // Without a diagnostics tool, both calls return an empty string.
            return _Diagnostics == null ? string.Empty : _Diagnostics.CheckConsistency();
        }

        public string Repair()
        {
            return _Diagnostics == null ? string.Empty : _Diagnostics.Repair();
        }

        /// <summary>
        /// Takes the pens and brushes of the chart palette (ChartHandler.ChartPalette).
        /// </summary>
        public void SetPalette()
        {
            UsePalette();
            Redraw();
        }

        public void SetPPIPalette(bool redraw)
        {
            // The redraw is optional so a caller can change several things and redraw once.
            PPI.Palette = SharedModuleManager.ChartHandler.ChartPalette;
            if (redraw)
            {
                Redraw();
            }
        }

        /// <summary>
        /// Applies a change of the settings of SettingsID (null: all of them).
        /// </summary>
        public void SettingChanged(string memberName)
        {
            IChartSettings s = Settings;
            // Clamped before the byte cast, so 300 becomes 255 and -5 becomes 0 instead of
            // wrapping.
            PPI.Alpha = (byte)Math.Max(0, Math.Min(255, s.RadarOpacity));
            GetLayer("Track").Visible = s.ShowTrack;
            // Only the first boat shape selector on "Vessel" is updated. With none there, the
            // symbol setting has no effect yet.
            SharedUI.BoatShapeSelector boat = GetLayer("Vessel").FindFirst(new Layer.TypeSearch(typeof(SharedUI.BoatShapeSelector))) as SharedUI.BoatShapeSelector;
            if (boat != null)
            {
                boat.Index.Value = BoatSymbol;
            }
            // Order matters: the view follows first, then the info bar reads the new scale and
            // azimuth, then the canvas redraws.
            FollowVessel();
            UpdateChartInfo();
            Redraw();
        }

        /// <summary>
        /// Turns the chart to the orientation setting and, while ShowBoat is on and the user is not browsing,
        /// puts the vessel at the centre (or, with the offset setting, a quarter of the height below it).
        /// </summary>
        private void FollowVessel()
        {
            VoyageHandler voyage = SharedModuleManager.VoyageHandler;
            IChartSettings s = Settings;
            Angle azimuth = Angle.Zero;
            // Any orientation other than course-up or vessel-heading keeps azimuth zero (north
            // up).
            if (s.Orientation == Orientation.CourseUp)
            {
                azimuth = voyage.Ground.Course;
            }
            else if (s.Orientation == Orientation.VesselHeading)
            {
                azimuth = voyage.Heading;
            }
            // The azimuth is applied even when not following.
            Azimuth = azimuth;
            // Recentring requires following, a viewport that is not browsing, and a non-zero
            // vessel position.
            if (s.ShowBoat && !Viewport.Browsing && !voyage.Position.IsZero)
            {
                Center = voyage.Position;
                if (s.VesselOffset == VesselOffsetEnum.Offset)
                {
                    // After centring on the vessel, the point a quarter of the height from the top
                    // becomes the new centre. The vessel then sits a quarter of the height below
                    // the middle: with height 600, at y = 450.
                    Center = GetContext().ToGlobe(new Point(ClientSize.Width / 2, ClientSize.Height / 4));
                }
            }
        }

        internal void ResumeFollowing()
        {
            FollowVessel();
        }

        protected override void OnViewChanged()
        {
            // Keeps the radar picture turned with the chart on every view change.
            PPI.CanvasAzimuth = Azimuth;
            UpdateChartInfo();
            base.OnViewChanged();
        }

        /// <summary>
        /// The info sinks are fed once the canvas sits in its pane (they write to the pane's info bar).
        /// </summary>
        private void UpdateChartInfo()
        {
            // Nothing is written until a sink is set and the canvas sits in a pane.
            if (_ChartInfo == null || PaneBaseForm == null)
            {
                return;
            }
            // The scale is truncated to an integer for display.
            _ChartInfo.MapScale = (int)MapScale;
            _ChartInfo.ChartAzimuth = Azimuth;
            _ChartInfo.ShowVesselMode = ShowBoat;
            _ChartInfo.ChartOrientation = Settings.Orientation;
            // Example: 500 or less gives Max, 100000000 or more gives Min, anything between gives
            // Normal.
            _ChartInfo.ScaleState = MapScale <= MaxZoomIn ? ScaleState.Max : MapScale >= MaxZoomOut ? ScaleState.Min : ScaleState.Normal;
        }

        private void VoyageChanged(object sender, EventArgs e)
        {
            // The event may arrive on another thread. It is re-posted to the UI thread when the
            // handle exists; without a handle it is dropped.
            if (InvokeRequired)
            {
                if (IsHandleCreated)
                {
                    BeginInvoke(new EventHandler(VoyageChanged), sender, e);
                }
                return;
            }
            FollowVessel();
            UpdateVoyageInfo();
            Redraw();
        }

        /// <summary>
        /// Feeds the vessel, the reference position (marker or active waypoint) and the voyage to the info sinks.
        /// </summary>
        private void UpdateVoyageInfo()
        {
            VoyageHandler voyage = SharedModuleManager.VoyageHandler;
            if (_PositionInfo != null)
            {
                RoutePoint active = SharedModuleManager.RouteHandler.ActiveRoutePoint();
                // The marker position is used in marker mode or when no route point is active.
                // Otherwise the active route point's position is used.
                _PositionInfo.ReferencePosition = _PositionInfo.CoordinateSystem == CoordinateSystemEnum.RBMarker || active == null
                    ? SharedModuleManager.SelectionHandler.MarkerPosition : active.Position;
                _PositionInfo.VesselPosition = voyage.Position;
            }
            // The voyage sink, unlike the position sink, also waits for the pane.
            if (_VoyageInfo != null && PaneBaseForm != null)
            {
                _VoyageInfo.Route = SharedModuleManager.RouteHandler.Route(voyage.CurrentRouteID);
                _VoyageInfo.IsActive = voyage.HasActiveRoute;
                // Underway means a ground speed above 0.25 m/s; 0.2 m/s reports not underway.
                _VoyageInfo.Underway = voyage.Ground.Speed.InMetersPerSecond > 0.25;
                _VoyageInfo.SOG = voyage.Ground.Speed;
                _VoyageInfo.COG = voyage.Ground.Course;
                _VoyageInfo.Heading = voyage.Heading;
                _VoyageInfo.UpdateVoyageInfo();
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            _MouseInside = true;
            if (_PositionInfo != null)
            {
                _PositionInfo.CursorVisible = true;
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            _MouseInside = false;
            if (_PositionInfo != null)
            {
                _PositionInfo.CursorVisible = false;
                // On leaving, the cursor readout is hidden and the vessel position is refreshed.
                _PositionInfo.VesselPosition = SharedModuleManager.VoyageHandler.Position;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_PositionInfo != null)
            {
                // The mouse location is converted to a globe position for the cursor readout.
                _PositionInfo.CursorPosition = GetContext().ToGlobe(e.Location);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removes the constructor's subscription, so the shared voyage handler stops
                // referencing and calling this canvas.
                SharedModuleManager.VoyageHandler.VoyageChanged -= VoyageChanged;
            }
            base.Dispose(disposing);
        }
    }
}
