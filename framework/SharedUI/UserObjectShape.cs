using System;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Toolkit.AbstractNavClasses;

namespace Torrimex.Obdatra.SharedUI
{
    public class UserObjectShape : global::Torrimex.Obdatra.UICanvas.IShape, global::Torrimex.Obdatra.Geo.IPosition
    {
        public UserObjectShape(UserObject userObject) { }
        public Guid ID { get; }
        public GlobePoint Position { get; }
        public void BeginEdit() { }
        public void EndEdit() { }
        public UserObject GetUserObject() { throw new NotImplementedException(); }
        public bool Contains(IGlobeContext g, GlobePoint pos) { throw new NotImplementedException(); }
        public void Draw(IGlobeContext g) { }
        public string Label { get; set; }
        public void Move(GlobePoint pos) { }
        public void OnRemove() { }
    }
}
