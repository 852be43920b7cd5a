using System;
using System.Collections.Generic;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.Applications.Common
{
    /// <summary>
    /// Decides the views of a pane: keeps the table of views (view id -> soft-key panel and interaction
    /// handler), pushes and pops them on the pane's view handler and shows the top view's panel on the
    /// pane's soft-key menu. The bottom view (pushed by PushBase) is never popped by Pop or Replace.
    /// </summary>
    public abstract class AbstractUIMediator
    {
        private readonly Dictionary<string, ViewDef> _Views = new Dictionary<string, ViewDef>();

        public void Add(ViewDef view)
        {
            _Views[view.Name] = view;
        }

        /// <summary>Clears the pane's views and starts them with the view.</summary>
        public void PushBase(PaneBaseControl pane, string viewID)
        {
            IViewHandler handler = ViewHandler(pane);
            while (handler.Depth > 0)
                handler.Pop();
            Push(handler, viewID);
            DisplayTop(pane);
        }

        /// <summary>Enters the view; the view already on top is not entered twice.</summary>
        public void Push(PaneBaseControl pane, string viewID)
        {
            IViewHandler handler = ViewHandler(pane);
            if (handler.CurrentView == null || handler.CurrentView.Name != viewID)
                Push(handler, viewID);
            DisplayTop(pane);
        }

        /// <summary>Goes back the number of views; -1 goes back to the base view.</summary>
        public void Pop(PaneBaseControl pane, int levels)
        {
            IViewHandler handler = ViewHandler(pane);
            int count = levels < 0 ? handler.Depth - 1 : Math.Min(levels, handler.Depth - 1);
            for (int i = 0; i < count; i++)
                handler.Pop();
            DisplayTop(pane);
        }

        /// <summary>Puts the view in place of the top view (on top of the base view, which stays).</summary>
        public void Replace(PaneBaseControl pane, string viewID, bool flag)
        {
            IViewHandler handler = ViewHandler(pane);
            if (handler.Depth > 1)
                handler.Pop();
            Push(handler, viewID);
            DisplayTop(pane);
        }

        /// <summary>Shows the top view's panel on the pane's soft-key menu (once the pane has one).</summary>
        public void DisplayTop(PaneBaseControl pane)
        {
            SoftKeyMenu menu = pane.ApplicationMenu;
            ViewDef top = ViewHandler(pane).CurrentView;
            if (menu != null && top != null)
                menu.SetCurrentPanel(top.PanelName);
        }

        protected abstract IViewHandler ViewHandler(PaneBaseControl form);

        private void Push(IViewHandler handler, string viewID)
        {
            ViewDef view = _Views[viewID];
            handler.Push(view, view.Creator == null ? null : view.Creator(handler));
        }
    }
}
