using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.SharedUI
{
    /// <summary>
    /// Base of the shapes here: a label, and nothing to do on Move and OnRemove unless overridden.
    /// </summary>
    public abstract class ShapeBase : IShape
    {
        public abstract void Draw(IGlobeContext g);

        public abstract bool Contains(IGlobeContext g, GlobePoint pos);

        private string _Label;
        public virtual string Label
        {
            get { return _Label; }
            set { _Label = value; }
        }

        public virtual void Move(GlobePoint pos)
        {
        }

        public virtual void OnRemove()
        {
        }
    }
}
