/*
 * Wraps an EventHandler so that, when built with onlineOnly, calls go through only while the node
 * is online, checked at each call.
 */
using System;

namespace Torrimex.Obdatra.OfflineHandling
{
    public class OfflineHandlingEventHandler : OfflineHandlingBase
    {
        private readonly System.EventHandler _Handler;

        public OfflineHandlingEventHandler(System.EventHandler handler, bool onlineOnly) : base(onlineOnly)
        {
            _Handler = handler;
        }

        public System.EventHandler EventHandler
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
