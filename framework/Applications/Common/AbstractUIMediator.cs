using System;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.Applications.Common
{
    public abstract class AbstractUIMediator
    {
        public void Add(ViewDef view) { }
        public void Push(PaneBaseControl pane, string viewID) { }
        public void PushBase(PaneBaseControl pane, string viewID) { }
        public void Pop(PaneBaseControl pane, int levels) { }
        public void Replace(PaneBaseControl pane, string viewID, bool flag) { }
        public void DisplayTop(PaneBaseControl pane) { }
        protected abstract IViewHandler ViewHandler(PaneBaseControl form);
    }
}
