using System;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.SharedUI
{
    public class BoatLines : global::Torrimex.Obdatra.UICanvas.IShape
    {
        public BoatLines(Canvas canvas, PredictorSymbol predictor) { }
        public bool Contains(IGlobeContext g, GlobePoint pos) { throw new NotImplementedException(); }
        public void Draw(IGlobeContext g) { }
        public string Label { get; set; }
        public void Move(GlobePoint pos) { }
        public void OnRemove() { }
    }
}
