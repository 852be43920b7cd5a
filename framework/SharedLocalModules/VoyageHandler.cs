using System;
using Torrimex.Obdatra.Geo;
using Torrimex.Toolkit.AbstractNavClasses;

namespace Torrimex.Obdatra.SharedLocalModules
{
    public class VoyageHandler
    {
        public event EventHandler VoyageChanged;
        public GlobePoint Position { get; }
        public Angle Heading { get; }
        public HeadingSourceEnum HeadingSource { get; }
        public Vector Ground { get; }
        public Vector Water { get; }
        public Guid CurrentRouteID { get; }
        public Guid CurrentRoutePointID { get; }
        public Guid CurrentTrackID { get; }
        public bool HasActiveRoute { get; }
        public string NMEAFile { get; set; }
        public bool PositionGenerator { get; set; }
        public bool HasReliableHeading() { throw new NotImplementedException(); }
        public bool HasReliablePosition() { throw new NotImplementedException(); }
        public bool HasReliableGroundVector() { throw new NotImplementedException(); }
        public bool HasGroundVector() { throw new NotImplementedException(); }
        public void AbortVoyage() { }
        public void Follow(Guid routePointID) { }
        public void FollowNext() { }
        public void FollowPrevious() { }
        public bool FollowRoute(Guid routeID, Guid routePointID) { throw new NotImplementedException(); }
        public void GoToPosition(GlobePoint pos) { }
        public void MoveActive(GlobePoint pos, bool newOrigin) { }
        public void ResetXTE() { }
        public Guid RoutePointOffset(int offset) { throw new NotImplementedException(); }
        public string GetStateString() { throw new NotImplementedException(); }
    }
}
