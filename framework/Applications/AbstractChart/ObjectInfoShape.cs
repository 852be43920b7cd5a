using System;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.Applications.AbstractChart
{
    public class ObjectInfoShape : global::Torrimex.Obdatra.UICanvas.IShape
    {
        public ObjectInfoShape(ChartCanvas canvas, GlobePoint pos, ChartObjectInfo info, int a, int b) { }
        public bool Contains(IGlobeContext g, GlobePoint pos) { throw new NotImplementedException(); }
        public void Draw(IGlobeContext g) { }
        public string Label { get; set; }
        public void Move(GlobePoint pos) { }
        public void OnRemove() { }
    }
}
