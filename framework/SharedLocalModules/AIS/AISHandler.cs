using System;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.SharedLocalModules.AIS
{
    public class AISHandler
    {
        public bool Enabled { get; }
        public int AISObjectsCount { get; }
        public int AISMsgCount { get; }
        public string SelectedAISSourceKey { get; set; }
        public string SelectedAISMsgKey { get; set; }
        public AISDataSort ShipListSortBy { get; set; }
        public AISMessageSort SafetyMessagesListSortBy { get; set; }
        public bool TrackingHistoryOn { get; set; }
        public event AISUpdateDelegate AISUpdateEvent;
        public event AISUpdateSafetyMessageDelegate AISUpdateSafetyMessageEvent;
        public AISRemoteShipInfo Find(string key) { throw new NotImplementedException(); }
        public AISRemoteShipInfo Find(IGlobeContext g, GlobePoint pos) { throw new NotImplementedException(); }
        public AISSafetyMessage GetMessage(string key) { throw new NotImplementedException(); }
        public string[][] GetSortedAISSourcesStrings() { throw new NotImplementedException(); }
        public string[][] GetSortedAISMessagesStrings() { throw new NotImplementedException(); }
        public void ClearHistoryForSelectedAISSource() { }
        public void ClearMessages() { }
        public void AttachCanvas(IMapCanvas canvas) { }
        public void DetachCanvas(IMapCanvas canvas) { }
    }
}
