/*
 * Keeps a layer's shapes in one list whose order is both draw order (first added drawn first) and
 * position-search order (last added found first). Remove calls a shape's OnRemove only when the
 * shape was in the list, so a second remove or a shape from elsewhere changes nothing. Enabled
 * gates both drawing and position search, Visible only drawing and Findable only position search.
 * The predicate FindFirst and FindAll ignore all three flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.UICanvas
{
    /// <summary>
    /// Named list of shapes, drawn in the order added. Enabled: takes part at all; Visible: drawn;
    /// Findable: found by position (FindFirst(g, pos), Canvas.FindNearest).
    /// </summary>
    public class Layer
    {
        /// <summary>
        /// Index 0 is drawn first and found last by position.
        /// </summary>
        private readonly List<IShape> _Shapes = new List<IShape>();

        public Layer(string name)
        {
            _Name = name;
            // A new layer is enabled, findable and visible.
            Enabled = true;
            Findable = true;
            Visible = true;
        }

        private readonly string _Name;
        public string Name
        {
            get { return _Name; }
        }

        private bool _Enabled;
        public bool Enabled
        {
            get { return _Enabled; }
            set { _Enabled = value; }
        }

        private bool _Findable;
        public bool Findable
        {
            get { return _Findable; }
            set { _Findable = value; }
        }

        private bool _Visible;
        public bool Visible
        {
            get { return _Visible; }
            set { _Visible = value; }
        }

        public void Add(IShape shape)
        {
            _Shapes.Add(shape);
        }

        public void Remove(IShape shape)
        {
            if (_Shapes.Remove(shape))
            {
                // OnRemove runs only for a shape that was in the layer.
                shape.OnRemove();
            }
        }

        public void Remove(Type shapeType)
        {
            // FindAll copies the matches first, so removing them in the loop does not disturb the
            // walk.
            foreach (IShape shape in _Shapes.FindAll(delegate(IShape s) { return shapeType.IsInstanceOfType(s); }))
            {
                Remove(shape);
            }
        }

        public void Clear()
        {
            // The copy lets Remove change the list inside the loop; each shape gets its OnRemove.
            foreach (IShape shape in _Shapes.ToArray())
            {
                Remove(shape);
            }
        }

        public IShape FindFirst(Layer.ISearch search)
        {
            // Gives the earliest-added match, unlike the position search.
            return _Shapes.Find(search.Match);
        }

        /// <summary>
        /// The topmost (last added) shape containing the position; null when the layer is not findable.
        /// </summary>
        public IShape FindFirst(IGlobeContext g, GlobePoint pos)
        {
            if (!Enabled || !Findable)
            {
                return null;
            }
            // The loop walks a copy, so changes to the layer during the search do not affect it.
            IShape[] shapes = _Shapes.ToArray();
            for (int i = shapes.Length - 1; i >= 0; i--)
            {
                if (shapes[i].Contains(g, pos))
                {
                    return shapes[i];
                }
            }
            return null;
        }

        public IList FindAll()
        {
            // A new list: callers may change it without changing the layer, though the shapes
            // themselves are shared.
            return new ArrayList(_Shapes);
        }

        internal void Draw(IGlobeContext g)
        {
            if (Enabled && Visible)
            {
                // The copy lets a shape's Draw add or remove shapes without breaking the loop.
                foreach (IShape shape in _Shapes.ToArray())
                {
                    shape.Draw(g);
                }
            }
        }

        public interface ISearch
        {
            bool Match(IShape shape);
        }

        public class TypeSearch : Layer.ISearch
        {
            private readonly Type _Type;

            public TypeSearch(Type type)
            {
                _Type = type;
            }

            public bool Match(IShape shape)
            {
                // Matches shapes of the type or any subtype.
                return _Type.IsInstanceOfType(shape);
            }
        }
    }
}
