using System;
using System.Windows.Forms;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.UICanvas
{
    public class InteractionHandler
    {
        public InteractionHandler() { }
        public InteractionHandler(bool flag) { }
        public Canvas Canvas { get; }
        public GlobePoint CursorPosition() { throw new NotImplementedException(); }
        public InteractionHandler Get(Type type) { throw new NotImplementedException(); }
        public virtual bool MouseMove(object sender, MouseEventArgs ev) { throw new NotImplementedException(); }
        public virtual bool MouseDown(object sender, MouseEventArgs ev, ref bool sticky) { throw new NotImplementedException(); }
        public virtual bool MouseUp(object sender, MouseEventArgs ev) { throw new NotImplementedException(); }
        public virtual void Reset() { }
        public virtual bool InitialSimDownValue { get; }
    }
}
