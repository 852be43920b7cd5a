using Torrimex.Obdatra.ServerStatusTracking;

namespace Torrimex.Obdatra.OfflineHandling
{
    /// <summary>
    /// Base of the wrappers that hand a soft-key event on to its handler; with onlineOnly
    /// the handler is called only while this node is online.
    /// </summary>
    public abstract class OfflineHandlingBase
    {
        private readonly bool _OnlineOnly;

        protected OfflineHandlingBase(bool onlineOnly)
        {
            _OnlineOnly = onlineOnly;
        }

        protected bool MayHandle
        {
            get { return !_OnlineOnly || NodeStatusRegister.Instance.Online; }
        }
    }
}
