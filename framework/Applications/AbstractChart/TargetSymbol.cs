using System;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.Applications.AbstractChart
{
    public class TargetSymbol : global::Torrimex.Obdatra.UICanvas.IShape
    {
        public Guid ID { get; }
        public bool Selected { get; set; }
        public bool ShowCPA { get; set; }
        public bool ShowDetails { get; set; }
        public bool Contains(IGlobeContext g, GlobePoint pos) { throw new NotImplementedException(); }
        public void Draw(IGlobeContext g) { }
        public string Label { get; set; }
        public void Move(GlobePoint pos) { }
        public void OnRemove() { }
    }
}
