using System;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.SharedUI.RangeBearing
{
    public class RangeBearingIH : global::Torrimex.Obdatra.UICanvas.InteractionHandler, global::Torrimex.Obdatra.UICanvas.IShape
    {
        public RangeBearingIH() { }
        public bool Pivot { get; set; }
        public bool ShowHistory { get; set; }
        public bool Enabled { get; set; }
        public bool Contains(IGlobeContext g, GlobePoint pos) { throw new NotImplementedException(); }
        public void Draw(IGlobeContext g) { }
        public string Label { get; set; }
        public void Move(GlobePoint pos) { }
        public void OnRemove() { }
    }
}
