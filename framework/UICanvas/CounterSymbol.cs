using System;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.UICanvas
{
    public class CounterSymbol : global::Torrimex.Obdatra.UICanvas.IShape
    {
        public bool Contains(IGlobeContext g, GlobePoint pos) { throw new NotImplementedException(); }
        public void Draw(IGlobeContext g) { }
        public string Label { get; set; }
        public void Move(GlobePoint pos) { }
        public void OnRemove() { }
    }
}
