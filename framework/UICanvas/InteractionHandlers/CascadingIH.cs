/*
 * Bundles several handlers into one that offers each mouse event to them in array order and stops
 * at the first that returns true. The constructor makes the cascade each child's Parent, so Get on
 * any child climbs to the outermost cascade and Find searches the whole tree; attaching the
 * cascade attaches every child to the same canvas. With capture on, the child that used a
 * MouseDown is kept in _Captured and alone gets the following moves and the next MouseUp, and
 * MouseUp and Reset clear it. Without capture, _Captured stays null.
 */
using System;
using System.Windows.Forms;

namespace Torrimex.Obdatra.UICanvas.InteractionHandlers
{
    /// <summary>
    /// Hands each mouse event to its handlers in order until one uses it. With capture, the handler
    /// that used a MouseDown gets the following moves and the MouseUp alone.
    /// </summary>
    public class CascadingIH : InteractionHandler
    {
        private readonly InteractionHandler[] _Handlers;
        private readonly bool _Capture;
        /// <summary>
        /// Child that used the last MouseDown while capture is on; null otherwise.
        /// </summary>
        private InteractionHandler _Captured;

        public CascadingIH(InteractionHandler[] handlers) : this(handlers, false)
        {
        }

        public CascadingIH(InteractionHandler[] handlers, bool capture)
        {
            _Handlers = handlers;
            _Capture = capture;
            // These links let Get on any child climb to the root before searching.
            foreach (InteractionHandler h in handlers)
            {
                h.Parent = this;
            }
        }

        protected override void OnAttach()
        {
            foreach (InteractionHandler h in _Handlers)
            {
                h.Attach(Canvas);
            }
        }

        internal override InteractionHandler Find(Type type)
        {
            InteractionHandler found = base.Find(type);
            // Depth-first search: the cascade itself, then each child and its children in array
            // order; the first match wins.
            for (int i = 0; found == null && i < _Handlers.Length; i++)
            {
                found = _Handlers[i].Find(type);
            }
            return found;
        }

        public override bool MouseDown(object sender, MouseEventArgs ev, ref bool sticky)
        {
            foreach (InteractionHandler h in _Handlers)
            {
                if (h.MouseDown(sender, ev, ref sticky))
                {
                    // Without capture nothing is kept, so later moves still pass through every
                    // handler in order.
                    _Captured = _Capture ? h : null;
                    return true;
                }
            }
            return false;
        }

        public override bool MouseMove(object sender, MouseEventArgs ev)
        {
            if (_Captured != null)
            {
                // The captured handler's answer is returned even when false, so no other handler
                // sees the move.
                return _Captured.MouseMove(sender, ev);
            }
            foreach (InteractionHandler h in _Handlers)
            {
                if (h.MouseMove(sender, ev))
                {
                    return true;
                }
            }
            return false;
        }

        public override bool MouseUp(object sender, MouseEventArgs ev)
        {
            InteractionHandler captured = _Captured;
            // Cleared before forwarding, so capture ends with this release whatever the captured
            // handler returns.
            _Captured = null;
            if (captured != null)
            {
                return captured.MouseUp(sender, ev);
            }
            foreach (InteractionHandler h in _Handlers)
            {
                if (h.MouseUp(sender, ev))
                {
                    return true;
                }
            }
            return false;
        }

        public override void Reset()
        {
            _Captured = null;
            foreach (InteractionHandler h in _Handlers)
            {
                h.Reset();
            }
        }

        public override bool InitialSimDownValue
        {
            // True if any child wants the button treated as held from the start.
            get { return Array.Exists(_Handlers, delegate(InteractionHandler h) { return h.InitialSimDownValue; }); }
        }
    }
}
