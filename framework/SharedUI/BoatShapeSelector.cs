/*
 * Wraps several shapes and passes drawing and hit testing to the one the ShapeIndex selects. The
 * index is read again on each call, so changing its value switches shapes without rebuilding the
 * selector. Removal goes to every wrapped shape, not only the current one.
 */
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.SharedUI
{
    /// <summary>
    /// Draws one of its shapes, the one chosen by its ShapeIndex.
    /// </summary>
    public class BoatShapeSelector : ShapeBase
    {
        private readonly IShape[] _Shapes;

        public BoatShapeSelector(ShapeIndex index, params IShape[] shapes)
        {
            _Index = index;
            _Shapes = shapes;
        }

        private readonly ShapeIndex _Index;
        public ShapeIndex Index
        {
            get { return _Index; }
        }

        private IShape Current
        {
            // An index outside the array gives null; with two shapes, Value 2 or -1 draws nothing
            // and hits nothing.
            get { return Index.Value >= 0 && Index.Value < _Shapes.Length ? _Shapes[Index.Value] : null; }
        }

        public override bool Contains(IGlobeContext g, GlobePoint pos)
        {
            IShape shape = Current;
            return shape != null && shape.Contains(g, pos);
        }

        public override void Draw(IGlobeContext g)
        {
            IShape shape = Current;
            if (shape != null)
            {
                shape.Draw(g);
            }
        }

        public override void OnRemove()
        {
            foreach (IShape shape in _Shapes)
            {
                shape.OnRemove();
            }
        }
    }
}
