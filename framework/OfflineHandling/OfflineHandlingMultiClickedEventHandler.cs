/*
 * Wraps a MultiClickedEventHandler so it runs always, or, with onlineOnly, only while the node is
 * online when the call arrives.
 */
using System;
using Torrimex.Obdatra.Common.UI;

namespace Torrimex.Obdatra.OfflineHandling
{
    public class OfflineHandlingMultiClickedEventHandler : OfflineHandlingBase
    {
        private readonly MultiClickedEventHandler _Handler;

        public OfflineHandlingMultiClickedEventHandler(MultiClickedEventHandler handler, bool onlineOnly) : base(onlineOnly)
        {
            _Handler = handler;
        }

        public MultiClickedEventHandler EventHandler
        {
            get { return Handle; }
        }

        private void Handle(object sender, EventArgs e)
        {
            if (MayHandle)
                _Handler(sender, e);
        }
    }
}
