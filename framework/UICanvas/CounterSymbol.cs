using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.UICanvas
{
    /// <summary>
    /// Debug shape counting the canvas paints (its Label).
    /// </summary>
    public class CounterSymbol : IShape
    {
        private int _Count;

        public bool Contains(IGlobeContext g, GlobePoint pos) { return false; }

        public void Draw(IGlobeContext g)
        {
            _Count++;
        }

        public string Label
        {
            get { return "Paints: " + _Count; }
            set { }
        }

        public void Move(GlobePoint pos) { }
        public void OnRemove() { }
    }
}
