/*
 * Keeps the list of tracks and feeds the current one from the voyage: each VoyageChanged runs
 * Record, which adds the voyage position to the track named by the voyage's CurrentTrackID.
 * Creating a track makes it the voyage's current track, and deleting the current one clears that
 * ID, so the next reliable fix starts another track. Tracks can be renamed, shown or hidden, given
 * direction display, or written out as NMEA text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Torrimex.Obdatra.RoutesTracks;

namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>
    /// The vessel's tracks, kept in memory (the cache is the store). The current track records the voyage's reliable
    /// positions, one each time the vessel has moved MinStepMeters from the last; without one, the next fix starts one.
    /// </summary>
    public class TrackHandler
    {
        public const double MinStepMeters = 10;

        private readonly List<TrackLocal> _Tracks = new List<TrackLocal>();
        private readonly VoyageHandler _Voyage;

        public TrackHandler(VoyageHandler voyage)
        {
            _Voyage = voyage;
            // Record is called only from this subscription and from the end of CreateTrack.
            voyage.VoyageChanged += delegate { Record(); };
        }

        public event Action<Guid> TrackChanged;
        public event Action<Guid> TrackDeleted;

        public TrackLocal Track(Guid id)
        {
            return _Tracks.Find(delegate(TrackLocal t) { return t.ID == id; });
        }

        /// <summary>
        /// Starts a new current track, named by the local date and time.
        /// </summary>
        public void CreateTrack()
        {
            // Local time at minute resolution, so two tracks created in the same minute collide;
            // the loop below turns the second into "name (2)" and the third into "name (3)".
            string name = DateTime.Now.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
            string unique = name;
            // Uniqueness is checked case-insensitively against tracks only, not against route or
            // waypoint names.
            for (int n = 2; _Tracks.Exists(delegate(TrackLocal t) { return RouteHandler.SameName(t.Name, unique); }); n++)
            {
                unique = name + " (" + n + ")";
            }
            TrackLocal track = new TrackLocal(unique);
            _Tracks.Add(track);
            _Voyage.CurrentTrackID = track.ID;
            Changed(track);
            // Records the current position into the new track at once; when Record itself called
            // CreateTrack, the ID set above lets this inner Record find the new track, so no
            // further track is created.
            Record();
        }

        public void DeleteTrack(Guid id)
        {
            if (_Tracks.RemoveAll(delegate(TrackLocal t) { return t.ID == id; }) == 0)
            {
                return;
            }
            // Clearing the link makes Record start a fresh track on the next reliable position
            // instead of looking for the deleted one.
            if (_Voyage.CurrentTrackID == id)
            {
                _Voyage.CurrentTrackID = Guid.Empty;
            }
            if (TrackDeleted != null)
            {
                TrackDeleted(id);
            }
        }

        /// <summary>
        /// Writes the track as NMEA RMC sentences to "name.nmea" in the user's documents folder (replayable with ?3/).
        /// </summary>
        public void ExportTrack(Guid id)
        {
            TrackLocal track = Track(id);
            if (track != null)
            {
                // Characters that Path.GetInvalidFileNameChars lists are dropped, not replaced;
                // where ':' is among them, the default "HH:mm" name loses its colon.
                string name = string.Concat(track.Name.Split(Path.GetInvalidFileNameChars())) + ".nmea";
                string[] lines = new string[track.Points.Count];
                for (int i = 0; i < lines.Length; i++)
                {
                    // Times and Points are read at the same index, giving one RMC sentence per
                    // recorded fix.
                    lines[i] = NMEAReader.RMC(track.Times[i], track.Points[i]);
                }
                // An existing file with that name is overwritten.
                File.WriteAllLines(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), name), lines);
            }
        }

        public RenamingResult RenameTrack(Guid id, string name)
        {
            TrackLocal track = Track(id);
            if (track == null)
            {
                return RenamingResult.NotFound;
            }
            // Case-insensitive, as route names are; the track's own name is excluded, so changing
            // only the case succeeds.
            if (_Tracks.Exists(delegate(TrackLocal t) { return t != track && RouteHandler.SameName(t.Name, name); }))
            {
                return RenamingResult.DuplicatedName;
            }
            track.Name = name;
            Changed(track);
            return RenamingResult.Renamed;
        }

        public void Display(Guid id, bool display)
        {
            Update(id, delegate(TrackLocal t) { t.Display = display; });
        }

        public void ShowDirection(Guid id, bool show)
        {
            Update(id, delegate(TrackLocal t) { t.ShowDirection = show; });
        }

        public Guid[] GetCachedTrackIDs()
        {
            return _Tracks.ConvertAll(delegate(TrackLocal t) { return t.ID; }).ToArray();
        }

        public Guid[] GetDisplayedTrackIDs()
        {
            return _Tracks.FindAll(delegate(TrackLocal t) { return t.Display; }).ConvertAll(delegate(TrackLocal t) { return t.ID; }).ToArray();
        }

        public void RefreshCache()
        {
        }

        public void RetrieveTracks(TrackQueryType queryType, string filter)
        {
        }

        private void Record()
        {
            // Without a reliable position, no point is added and no track is started.
            if (!_Voyage.HasReliablePosition())
            {
                return;
            }
            TrackLocal track = Track(_Voyage.CurrentTrackID);
            if (track == null)
            {
                CreateTrack();
            }
            else if (track.Add(_Voyage.Position, DateTime.UtcNow, MinStepMeters))
            {
                // TrackChanged fires only when Add returns true.
                Changed(track);
            }
        }

        private void Update(Guid id, Action<TrackLocal> change)
        {
            TrackLocal track = Track(id);
            if (track != null)
            {
                change(track);
                Changed(track);
            }
        }

        private void Changed(TrackLocal track)
        {
            if (TrackChanged != null)
            {
                TrackChanged(track.ID);
            }
        }
    }
}
