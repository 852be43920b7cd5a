using System;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.SharedUI
{
    public class TrackShape : global::Torrimex.Obdatra.UICanvas.IShape
    {
        public TrackShape(TrackLocal track) { }
        public bool Contains(IGlobeContext g, GlobePoint pos) { throw new NotImplementedException(); }
        public void Draw(IGlobeContext g) { }
        public string Label { get; set; }
        public void Move(GlobePoint pos) { }
        public void OnRemove() { }
    }
}
