using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.SharedUI
{
    /// <summary>
    /// Base of the shapes here: a label, and nothing to do on Move and OnRemove unless overridden.
    /// </summary>
    public abstract class ShapeBase : global::Torrimex.Obdatra.UICanvas.IShape
    {
        public abstract void Draw(IGlobeContext g);

        public abstract bool Contains(IGlobeContext g, GlobePoint pos);

        public virtual string Label { get; set; }

        public virtual void Move(GlobePoint pos)
        {
        }

        public virtual void OnRemove()
        {
        }
    }
}
