/*
 * Contract of canvas shapes: draw, hit-test a globe point, carry a label, move, and react to
 * removal.
 */
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.UICanvas
{
    public interface IShape
    {
        void Draw(IGlobeContext g);
        bool Contains(IGlobeContext g, GlobePoint pos);
        string Label { get; set; }
        void Move(GlobePoint pos);
        void OnRemove();
    }
}
