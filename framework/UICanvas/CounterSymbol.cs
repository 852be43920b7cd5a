/*
 * A shape that Contains never hits; it draws nothing, ignores moves and label changes, and always
 * reports a null Label.
 */
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.UICanvas
{
    /// <summary>
    /// Debug shape; it draws nothing.
    /// </summary>
    public class CounterSymbol : IShape
    {
        public bool Contains(IGlobeContext g, GlobePoint pos) { return false; }
        public void Draw(IGlobeContext g) { }

        public string Label
        {
            get { return null; }
            set { }
        }

        public void Move(GlobePoint pos) { }
        public void OnRemove() { }
    }
}
