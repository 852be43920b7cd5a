using System;
using Torrimex.Obdatra.Logging;

namespace Torrimex.Obdatra.Applications.Common
{
    public class ApplicationBase
    {
        public ApplicationBase() { }
        protected static TraceLogFilter TraceLogFilter { get; }
        public virtual void Initialise() { }
        public virtual AppUnavailableReason GetAppUnavailableReason(ChangePaneContentsEventArgs paneArgs) { throw new NotImplementedException(); }
        protected virtual PaneBaseControl DeliverPaneChild(ChangePaneContentsEventArgs paneArgs) { throw new NotImplementedException(); }
        protected virtual bool HasActiveX() { throw new NotImplementedException(); }
        protected virtual void Dispose(bool appCall) { }
    }
}
