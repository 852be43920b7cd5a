namespace Torrimex.Obdatra.Applications.Common
{
    public class ChangePaneContentsEventArgs : System.EventArgs
    {
        public ChangePaneContentsEventArgs(string view)
        {
            _View = view;
        }

        private readonly string _View;
        /// <summary>The view asked for (for a chart pane: its chart settings id, e.g. "Ch.Unshared").</summary>
        public string View
        {
            get { return _View; }
        }
    }
}
