using System;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.SharedUI
{
    public class PredictorSymbol
    {
        public PredictorSymbol(Canvas canvas, int a, int b) { }
        public bool MinuteMarks { get; set; }
        public virtual void DrawSymbol(IGlobeContext g, GlobePoint pos, Vector ground) { }
    }
}
