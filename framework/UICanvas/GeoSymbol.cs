using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.UICanvas
{
    /// <summary>
    /// Debug shape telling the canvas's centre, scale and azimuth (its Label).
    /// </summary>
    public class GeoSymbol : IShape
    {
        private readonly Canvas _Canvas;

        public GeoSymbol(Canvas canvas)
        {
            _Canvas = canvas;
        }

        public bool Contains(IGlobeContext g, GlobePoint pos) { return false; }
        public void Draw(IGlobeContext g) { }

        public string Label
        {
            get { return string.Format("{0:0.00000} {1:0.00000} 1:{2:0} {3:0}", _Canvas.Center.LatDeg, _Canvas.Center.LonDeg, _Canvas.MapScale, _Canvas.Azimuth.InDeg); }
            set { }
        }

        public void Move(GlobePoint pos) { }
        public void OnRemove() { }
    }
}
