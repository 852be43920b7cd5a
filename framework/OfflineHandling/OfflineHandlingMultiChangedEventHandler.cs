/*
 * Wraps a MultiChangedEventHandler behind the online check; the one-argument constructor passes
 * false, so every call goes through.
 */
using Torrimex.Obdatra.Common.UI;

namespace Torrimex.Obdatra.OfflineHandling
{
    public class OfflineHandlingMultiChangedEventHandler : OfflineHandlingBase
    {
        private readonly MultiChangedEventHandler _Handler;

        public OfflineHandlingMultiChangedEventHandler(MultiChangedEventHandler handler) : this(handler, false)
        {
        }

        public OfflineHandlingMultiChangedEventHandler(MultiChangedEventHandler handler, bool onlineOnly) : base(onlineOnly)
        {
            _Handler = handler;
        }

        public MultiChangedEventHandler EventHandler
        {
            // Each read makes a new delegate, but delegates to the same method and object compare
            // equal, so -= with this property undoes +=.
            get { return Handle; }
        }

        private void Handle(object sender, MultiChangedEventArgs e)
        {
            if (MayHandle)
                _Handler(sender, e);
        }
    }
}
