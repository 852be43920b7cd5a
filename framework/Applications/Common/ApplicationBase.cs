namespace Torrimex.Obdatra.Applications.Common
{
    /// <summary>
    /// Base of an application of the shell: the shell initialises it once, then asks it for panes
    /// (GetPane), and disposes it at the end.
    /// </summary>
    public class ApplicationBase : System.IDisposable
    {
        public ApplicationBase()
        {
        }

        protected static Logging.TraceLogFilter TraceLogFilter
        {
            get { return Logging.TraceLogFilter.Default; }
        }

        public virtual void Initialise()
        {
        }

        /// <summary>
        /// A pane for the view asked for, or null when the application cannot deliver one (its chart engine
        /// is not available); a pane delivered while the server is offline is not Available.
        /// </summary>
        public PaneBaseControl GetPane(ChangePaneContentsEventArgs paneArgs)
        {
            AppUnavailableReason reason = GetAppUnavailableReason(paneArgs);
            if (reason == AppUnavailableReason.ChartHandlerNotAvailable)
                return null;
            PaneBaseControl pane = DeliverPaneChild(paneArgs);
            pane.Available = reason == AppUnavailableReason.Available;
            pane.SetTheme(pane.CurrentTheme);
            return pane;
        }

        public virtual AppUnavailableReason GetAppUnavailableReason(ChangePaneContentsEventArgs paneArgs)
        {
            return AppUnavailableReason.Available;
        }

        protected virtual PaneBaseControl DeliverPaneChild(ChangePaneContentsEventArgs paneArgs)
        {
            return null;
        }

        /// <summary>Whether the application's panes host ActiveX controls (the shell then keeps them on its UI thread).</summary>
        protected virtual bool HasActiveX()
        {
            return false;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool appCall)
        {
        }
    }
}
