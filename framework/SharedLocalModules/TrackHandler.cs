using System;
using Torrimex.Obdatra.RoutesTracks;

namespace Torrimex.Obdatra.SharedLocalModules
{
    public class TrackHandler
    {
        public event Action<Guid> TrackChanged;
        public event Action<Guid> TrackDeleted;
        public TrackLocal Track(Guid id) { throw new NotImplementedException(); }
        public void CreateTrack() { }
        public void DeleteTrack(Guid id) { }
        public void ExportTrack(Guid id) { }
        public RenamingResult RenameTrack(Guid id, string name) { throw new NotImplementedException(); }
        public void Display(Guid id, bool display) { }
        public void ShowDirection(Guid id, bool show) { }
        public Guid[] GetCachedTrackIDs() { throw new NotImplementedException(); }
        public Guid[] GetDisplayedTrackIDs() { throw new NotImplementedException(); }
        public void RefreshCache() { }
        public void RetrieveTracks(TrackQueryType queryType, string filter) { }
    }
}
