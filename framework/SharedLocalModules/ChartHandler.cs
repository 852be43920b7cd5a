/*
 * Owns the chart engine and three fixed settings stores, each paired with a dispatcher through
 * which other code changes settings. A dispatcher setter writes the store first. Then Notify
 * passes the member name to every attached canvas whose SettingsID matches, and then the change is
 * published through EventMediatorFacade. Canvases join with Attach, which sets their settings id,
 * and leave with Detach; ActiveCanvas picks one by view name. Engine calls such as Suspend, Resume
 * and layer switching are passed straight through.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Torrimex.Obdatra.Applications.Chart.CMap;
using Torrimex.Obdatra.EventMediator;
using Torrimex.Obdatra.EventMediatorPublishableEvents;

namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>
    /// The chart engine and the chart settings: one settings object per settings id ("Ch.Unshared" and
    /// the shared ids) with its dispatcher, and the canvases attached to them.
    /// </summary>
    public class ChartHandler
    {
        /// <summary>
        /// The one id whose dispatcher publishes changes without naming the id; Changed compares
        /// against it by string value.
        /// </summary>
        public const string Unshared = "Ch.Unshared";
        /// <summary>
        /// Only these ids get a store and a dispatcher, so any other id reads as null from Settings
        /// and Dispatcher. Attach still accepts such an id.
        /// </summary>
        private static readonly string[] SettingsIDs = { Unshared, "Ch.Shared1", "Ch.Shared2" };

        private readonly CMapEngine _Engine = new CMapEngine();
        private readonly Dictionary<string, IChartSettings> _Settings = new Dictionary<string, IChartSettings>();
        private readonly Dictionary<string, IChartSettingsDispatcher> _Dispatchers = new Dictionary<string, IChartSettingsDispatcher>();
        private readonly List<IMapCanvas> _Canvases = new List<IMapCanvas>();

        /// <summary>
        /// The store must exist before its dispatcher is built, because the SettingsDispatcher
        /// constructor reads _Settings[id]. In the other order that lookup would throw
        /// KeyNotFoundException.
        /// </summary>
        public ChartHandler()
        {
            foreach (string id in SettingsIDs)
            {
                _Settings[id] = new CMapSettings();
                _Dispatchers[id] = new SettingsDispatcher(this, id);
            }
        }

        public bool Available
        {
            get { return _Engine.Available; }
        }

        public object Implementation
        {
            get { return _Engine; }
        }

        private string _ActiveViewName;
        public string ActiveViewName
        {
            get { return _ActiveViewName; }
            set { _ActiveViewName = value; }
        }

        private ChartPalette _ChartPalette;
        public ChartPalette ChartPalette
        {
            get { return _ChartPalette; }
            set { _ChartPalette = value; }
        }

        public IMapCanvas ActiveCanvas()
        {
            // Returns the first canvas, in attach order, whose ViewName equals ActiveViewName, or
            // null when none matches.
            return _Canvases.Find(delegate(IMapCanvas c) { return c.ViewName == ActiveViewName; });
        }

        /// <summary>
        /// A canvas is listed once even if attached again; re-attaching only moves it to another
        /// settings id. Attach does not tell the canvas to reload its settings.
        /// </summary>
        public void Attach(IMapCanvas canvas, string settingsID)
        {
            if (!_Canvases.Contains(canvas))
            {
                _Canvases.Add(canvas);
            }
            canvas.SettingsID = settingsID;
        }

        /// <summary>
        /// Detaching a canvas that is not attached does nothing, since List.Remove just returns
        /// false.
        /// </summary>
        public void Detach(IMapCanvas canvas)
        {
            _Canvases.Remove(canvas);
        }

        /// <summary>
        /// The settings of the id; null for an unknown id.
        /// </summary>
        public IChartSettings Settings(string settingsID)
        {
            IChartSettings settings;
            // Dictionary keys cannot be null, so a null id is looked up as the empty string. No
            // entry has that key, which gives null instead of an ArgumentNullException.
            _Settings.TryGetValue(settingsID != null ? settingsID : string.Empty, out settings);
            return settings;
        }

        public IChartSettingsDispatcher Dispatcher(string settingsID)
        {
            IChartSettingsDispatcher dispatcher;
            _Dispatchers.TryGetValue(settingsID != null ? settingsID : string.Empty, out dispatcher);
            return dispatcher;
        }

        /// <summary>
        /// Every canvas of the shared id takes the id's settings again.
        /// </summary>
        public void LoadGlobalSettings(string settingsID)
        {
            // A null member name tells the canvases that all settings changed. Unlike a dispatcher
            // change, nothing is published and the dispatcher's Enabled flag is not checked.
            Notify(settingsID, null);
        }

        public ChartHandler.VADInfo[] GetSupplementaryDatabases()
        {
            return _Engine.GetSupplementaryDatabases();
        }

        public void SetLayerEnabled(int vadID, bool enabled)
        {
            _Engine.SetLayerEnabled(vadID, enabled);
        }

        public void Suspend()
        {
            _Engine.Suspend();
        }

        public void Resume()
        {
            _Engine.Resume();
        }

        private void Notify(string settingsID, string memberName)
        {
            // Iterates a copy so that a canvas attaching or detaching inside SettingChanged cannot
            // break the loop. Ids are matched by exact string, so only canvases of this id are
            // told.
            foreach (IMapCanvas canvas in _Canvases.ToArray())
            {
                if (canvas.SettingsID == settingsID)
                {
                    canvas.SettingChanged(memberName);
                }
            }
        }

        /// <summary>
        /// One supplementary database as the engine reports it; its ID is the value SetLayerEnabled
        /// takes.
        /// </summary>
        public class VADInfo
        {
            public VADInfo(int id, string description, bool enabled)
            {
                _ID = id;
                _Description = description;
                _Enabled = enabled;
            }

            private readonly int _ID;
            public int ID
            {
                get { return _ID; }
            }

            private readonly bool _Enabled;
            public bool Enabled
            {
                get { return _Enabled; }
            }

            private readonly string _Description;
            public string Description
            {
                get { return _Description; }
            }
        }

        /// <summary>
        /// Stores each change in the id's settings, applies it to the id's canvases and publishes it
        /// (LocalChartSettingChangedEventArgs for "Ch.Unshared", ChartSettingChangedEventArgs otherwise).
        /// </summary>
        private class SettingsDispatcher : IChartSettingsDispatcher
        {
            private readonly ChartHandler _Handler;
            private readonly string _ID;
            /// <summary>
            /// The same object as the handler's _Settings entry, so a value stored here is also
            /// seen through Settings(id).
            /// </summary>
            private readonly IChartSettings _Values;

            public SettingsDispatcher(ChartHandler handler, string id)
            {
                _Handler = handler;
                _ID = id;
                _Values = handler._Settings[id];
                // Dispatchers start enabled, so every change notifies from the outset.
                Enabled = true;
            }

            private bool _Enabled;
            public bool Enabled
            {
                get { return _Enabled; }
                set { _Enabled = value; }
            }

            /// <summary>
            /// CallerMemberName fills memberName with the calling property's name, for example
            /// "ShowBoat" from its setter, so each setter passes only the value. While disabled,
            /// the setter has already stored the value but neither canvases nor the mediator hear
            /// of it.
            /// </summary>
            private void Changed(object value, [CallerMemberName] string memberName = null)
            {
                if (!Enabled)
                {
                    return;
                }
                _Handler.Notify(_ID, memberName);
                // The cast to EventArgs gives both branches of the conditional a common type.
                EventMediatorFacade.Publish(_ID == Unshared ? (EventArgs)new LocalChartSettingChangedEventArgs(memberName, value) : new ChartSettingChangedEventArgs(_ID, memberName, value));
            }

            /// <summary>
            /// Copies straight from the stored values, so the target is filled without any
            /// notification.
            /// </summary>
            public void CopyTo(IChartSettings target) { _Values.CopyTo(target); }

            /// <summary>
            /// Each setter stores first and then calls Changed, so a canvas reacting to the notice
            /// reads the new value. Setting the same value again still notifies and publishes.
            /// </summary>
            public bool ShowBoat { get { return _Values.ShowBoat; } set { _Values.ShowBoat = value; Changed(value); } }
            public VesselOffsetEnum VesselOffset { get { return _Values.VesselOffset; } set { _Values.VesselOffset = value; Changed(value); } }
            public Orientation Orientation { get { return _Values.Orientation; } set { _Values.Orientation = value; Changed(value); } }
            public VesselGraphics VesselGraphics { get { return _Values.VesselGraphics; } set { _Values.VesselGraphics = value; Changed(value); } }
            public bool GuardZone { get { return _Values.GuardZone; } set { _Values.GuardZone = value; Changed(value); } }
            public bool PredictorLine { get { return _Values.PredictorLine; } set { _Values.PredictorLine = value; Changed(value); } }
            public ChartDetail Detail { get { return _Values.Detail; } set { _Values.Detail = value; Changed(value); } }
            public bool TwoShades { get { return _Values.TwoShades; } set { _Values.TwoShades = value; Changed(value); } }
            public bool SafeContour { get { return _Values.SafeContour; } set { _Values.SafeContour = value; Changed(value); } }
            public bool SafeSoundings { get { return _Values.SafeSoundings; } set { _Values.SafeSoundings = value; Changed(value); } }
            public bool ShowMapBoundaries { get { return _Values.ShowMapBoundaries; } set { _Values.ShowMapBoundaries = value; Changed(value); } }
            public bool LatLonGrid { get { return _Values.LatLonGrid; } set { _Values.LatLonGrid = value; Changed(value); } }
            public bool LightSectorsOn { get { return _Values.LightSectorsOn; } set { _Values.LightSectorsOn = value; Changed(value); } }
            public bool LightsInfo { get { return _Values.LightsInfo; } set { _Values.LightsInfo = value; Changed(value); } }
            public bool ChartText { get { return _Values.ChartText; } set { _Values.ChartText = value; Changed(value); } }
            public bool ShowTrack { get { return _Values.ShowTrack; } set { _Values.ShowTrack = value; Changed(value); } }
            public bool ObjectInfo { get { return _Values.ObjectInfo; } set { _Values.ObjectInfo = value; Changed(value); } }
            public bool PhotoOverlay { get { return _Values.PhotoOverlay; } set { _Values.PhotoOverlay = value; Changed(value); } }
            public bool TidesCurrents { get { return _Values.TidesCurrents; } set { _Values.TidesCurrents = value; Changed(value); } }
            public bool PortsMarinas { get { return _Values.PortsMarinas; } set { _Values.PortsMarinas = value; Changed(value); } }
            public bool RoadsPOI { get { return _Values.RoadsPOI; } set { _Values.RoadsPOI = value; Changed(value); } }
            public bool GMDSSAreas { get { return _Values.GMDSSAreas; } set { _Values.GMDSSAreas = value; Changed(value); } }
            public bool SARStations { get { return _Values.SARStations; } set { _Values.SARStations = value; Changed(value); } }
            public bool Terrain { get { return _Values.Terrain; } set { _Values.Terrain = value; Changed(value); } }
            public bool RadarOverlay { get { return _Values.RadarOverlay; } set { _Values.RadarOverlay = value; Changed(value); } }
            /// <summary>
            /// No range check is made here; the value goes to the store as given.
            /// </summary>
            public int RadarOpacity { get { return _Values.RadarOpacity; } set { _Values.RadarOpacity = value; Changed(value); } }
            public bool ShowMarpaTargets { get { return _Values.ShowMarpaTargets; } set { _Values.ShowMarpaTargets = value; Changed(value); } }
            public bool ShowMarpaTargetData { get { return _Values.ShowMarpaTargetData; } set { _Values.ShowMarpaTargetData = value; Changed(value); } }
            public bool ShowCPA { get { return _Values.ShowCPA; } set { _Values.ShowCPA = value; Changed(value); } }
        }
    }
}
