/*
 * Wraps a ValueChangedEventHandler, passing each call with its ValueChangedEventArgs on unless
 * onlineOnly is set and the node is offline.
 */
using Torrimex.Obdatra.Common.UI;

namespace Torrimex.Obdatra.OfflineHandling
{
    public class OfflineHandlingValueChangedEventHandler : OfflineHandlingBase
    {
        private readonly ValueChangedEventHandler _Handler;

        public OfflineHandlingValueChangedEventHandler(ValueChangedEventHandler handler, bool onlineOnly) : base(onlineOnly)
        {
            _Handler = handler;
        }

        public ValueChangedEventHandler EventHandler
        {
            get { return Handle; }
        }

        private void Handle(object sender, ValueChangedEventArgs e)
        {
            if (MayHandle)
                _Handler(sender, e);
        }
    }
}
