using System;
using System.Windows.Forms;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.UICanvas
{
    /// <summary>
    /// Handles the canvas's mouse in a view; the mouse methods return true when they used the event.
    /// </summary>
    public class InteractionHandler
    {
        public InteractionHandler()
        {
        }

        public InteractionHandler(bool flag)
        {
        }

        private Canvas _Canvas;
        public Canvas Canvas
        {
            get { return _Canvas; }
            private set { _Canvas = value; }
        }

        private InteractionHandler _Parent;
        /// <summary>
        /// The cascade holding this handler, if any.
        /// </summary>
        internal InteractionHandler Parent
        {
            get { return _Parent; }
            set { _Parent = value; }
        }

        /// <summary>
        /// Gives the handler its canvas (when its view is pushed).
        /// </summary>
        internal void Attach(Canvas canvas)
        {
            Canvas = canvas;
            OnAttach();
        }

        /// <summary>
        /// Called once the handler has its canvas.
        /// </summary>
        protected virtual void OnAttach()
        {
        }

        public GlobePoint CursorPosition()
        {
            return Canvas.GetContext().ToGlobe(Canvas.MousePoint);
        }

        /// <summary>
        /// The handler of the type in the cascade this handler belongs to (null if none).
        /// </summary>
        public InteractionHandler Get(Type type)
        {
            InteractionHandler root = this;
            while (root.Parent != null)
            {
                root = root.Parent;
            }
            return root.Find(type);
        }

        internal virtual InteractionHandler Find(Type type)
        {
            return type.IsInstanceOfType(this) ? this : null;
        }

        public virtual bool MouseMove(object sender, MouseEventArgs ev)
        {
            return false;
        }

        public virtual bool MouseDown(object sender, MouseEventArgs ev, ref bool sticky)
        {
            return false;
        }

        public virtual bool MouseUp(object sender, MouseEventArgs ev)
        {
            return false;
        }

        /// <summary>
        /// Drops any interaction in progress (the view is left).
        /// </summary>
        public virtual void Reset()
        {
        }

        /// <summary>
        /// True: the canvas treats the button as held from the start, until the first click.
        /// </summary>
        public virtual bool InitialSimDownValue
        {
            get { return false; }
        }
    }
}
