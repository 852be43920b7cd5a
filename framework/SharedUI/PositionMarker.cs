using System;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.SharedUI
{
    public class PositionMarker : global::Torrimex.Obdatra.UICanvas.IShape
    {
        public PositionMarker(PositionMarker.Symbol symbol, Pen pen, Font font, GlobePoint pos) { }
        public PositionMarker(int symbol, int pen, int font, GlobePoint pos) { }
        public bool Contains(IGlobeContext g, GlobePoint pos) { throw new NotImplementedException(); }
        public void Draw(IGlobeContext g) { }
        public string Label { get; set; }
        public void Move(GlobePoint pos) { }
        public void OnRemove() { }
        public enum Symbol
        {
            Cross
        }
    }
}
