using System;
using System.Collections;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.UICanvas
{
    public class Layer
    {
        public Layer(string name) { }
        public string Name { get; }
        public bool Enabled { get; set; }
        public bool Findable { get; set; }
        public void Add(IShape shape) { }
        public void Remove(IShape shape) { }
        public void Remove(Type shapeType) { }
        public void Clear() { }
        public IShape FindFirst(Layer.ISearch search) { throw new NotImplementedException(); }
        public IShape FindFirst(IGlobeContext g, GlobePoint pos) { throw new NotImplementedException(); }
        public IList FindAll() { throw new NotImplementedException(); }
        public interface ISearch
        {
            bool Match(IShape shape);
        }
        public class TypeSearch : global::Torrimex.Obdatra.UICanvas.Layer.ISearch
        {
            public TypeSearch(Type type) { }
            public bool Match(IShape shape) { throw new NotImplementedException(); }
        }
    }
}
