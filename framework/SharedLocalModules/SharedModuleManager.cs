/*
 * Keeps one lazily created instance of each shared handler in a static field and hands it out
 * through a property. Most handlers come from Get, which builds the type alone with its
 * parameterless constructor. Five of them (waypoints, selection, routes, voyage, tracks) come from
 * Local instead, which builds all five at once because each takes another of the group in its
 * constructor. Both paths hold the same lock, so concurrent first calls don't create two
 * instances.
 */
using Torrimex.Obdatra.SharedLocalModules.AIS;

namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>
    /// Hands out the one instance of each shared handler, created on first use. The waypoint, route, selection,
    /// voyage and track handlers work together and are created together.
    /// </summary>
    public static class SharedModuleManager
    {
        /// <summary>
        /// Shared by Get and Local; both the creation and the read that follows it happen under
        /// this lock.
        /// </summary>
        private static readonly object _Lock = new object();
        private static UserObjectHandler _UserObjectHandler;
        private static SelectionHandler _SelectionHandler;
        private static RouteHandler _RouteHandler;
        private static VoyageHandler _VoyageHandler;
        private static TrackHandler _TrackHandler;
        private static ChartHandler _ChartHandler;
        private static RadarHandler _RadarHandler;
        private static RadarSpokeHandler _RadarSpokeHandler;
        private static RadarTargetHandler _RadarTargetHandler;
        private static RadarTestPatternGenerator _RadarTestPatternGenerator;
        private static AISHandler _AISHandler;
        private static TidesHandler _TidesHandler;
        private static Chart3DHandler _Chart3DHandler;
        private static LeaseHandler _LeaseHandler;
        private static AnchorHandler _AnchorHandler;
        private static NavSettingsHandler _NavSettingsHandler;
        private static UIModeHandler _UIModeHandler;
        private static VesselSpecHandler _VesselSpecHandler;

        /// <summary>
        /// These five go through Local, so requesting any one of them creates all five.
        /// </summary>
        public static VoyageHandler VoyageHandler { get { return Local(ref _VoyageHandler); } }
        public static SelectionHandler SelectionHandler { get { return Local(ref _SelectionHandler); } }
        public static RouteHandler RouteHandler { get { return Local(ref _RouteHandler); } }
        public static UserObjectHandler UserObjectHandler { get { return Local(ref _UserObjectHandler); } }
        public static TrackHandler TrackHandler { get { return Local(ref _TrackHandler); } }
        public static ChartHandler ChartHandler { get { return Get(ref _ChartHandler); } }
        public static RadarHandler RadarHandler { get { return Get(ref _RadarHandler); } }
        public static RadarSpokeHandler RadarSpokeHandler { get { return Get(ref _RadarSpokeHandler); } }
        public static RadarTargetHandler RadarTargetHandler { get { return Get(ref _RadarTargetHandler); } }
        public static RadarTestPatternGenerator RadarTestPatternGenerator { get { return Get(ref _RadarTestPatternGenerator); } }
        public static AISHandler AISHandler { get { return Get(ref _AISHandler); } }
        public static TidesHandler TidesHandler { get { return Get(ref _TidesHandler); } }
        public static Chart3DHandler Chart3DHandler { get { return Get(ref _Chart3DHandler); } }
        public static LeaseHandler LeaseHandler { get { return Get(ref _LeaseHandler); } }
        public static AnchorHandler AnchorHandler { get { return Get(ref _AnchorHandler); } }
        public static NavSettingsHandler NavSettingsHandler { get { return Get(ref _NavSettingsHandler); } }
        public static UIModeHandler UIModeHandler { get { return Get(ref _UIModeHandler); } }
        public static VesselSpecHandler VesselSpecHandler { get { return Get(ref _VesselSpecHandler); } }

        /// <summary>
        /// The ref parameter aliases the static field, so the new instance is stored there and is
        /// returned again on later calls.
        /// </summary>
        private static T Get<T>(ref T handler) where T : class, new()
        {
            lock (_Lock)
            {
                if (handler == null)
                {
                    handler = new T();
                }
                return handler;
            }
        }

        private static T Local<T>(ref T handler) where T : class
        {
            lock (_Lock)
            {
                // _RouteHandler stands for the whole group: once it is set, all five fields have
                // been assigned in the same locked block.
                if (_RouteHandler == null)
                {
                    // Order matters: RouteHandler needs the user object and selection handlers,
                    // VoyageHandler needs the route handler, and TrackHandler needs the voyage
                    // handler.
                    _UserObjectHandler = new UserObjectHandler();
                    _SelectionHandler = new SelectionHandler();
                    _RouteHandler = new RouteHandler(_UserObjectHandler, _SelectionHandler);
                    _VoyageHandler = new VoyageHandler(_RouteHandler);
                    _TrackHandler = new TrackHandler(_VoyageHandler);
                }
                // handler aliases one of the five fields just assigned, so even a first request
                // for TrackHandler returns the new instance.
                return handler;
            }
        }
    }
}
