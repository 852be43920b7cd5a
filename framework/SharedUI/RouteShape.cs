using System;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.SharedUI
{
    public class RouteShape : global::Torrimex.Obdatra.UICanvas.IShape
    {
        public RouteShape(Route route) { }
        public Guid ID { get; }
        public int Count { get; }
        public IShape this[int index] { get { throw new NotImplementedException(); } }
        public Route Route() { throw new NotImplementedException(); }
        public void BeginEdit() { }
        public void EndEdit() { }
        public void SetChanged() { }
        public void Insert(int index, RoutePointShape point) { }
        public void Append(RoutePointShape point) { }
        public bool Contains(IGlobeContext g, GlobePoint pos) { throw new NotImplementedException(); }
        public void Draw(IGlobeContext g) { }
        public string Label { get; set; }
        public void Move(GlobePoint pos) { }
        public void OnRemove() { }
    }
}
