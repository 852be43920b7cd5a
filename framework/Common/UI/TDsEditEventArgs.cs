/*
 * Carries one TDPair, fixed at construction and read-only, to the handlers of a TD edit.
 */
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.Common.UI
{
    public class TDsEditEventArgs : System.EventArgs
    {
        public TDsEditEventArgs(TDPair tdPair)
        {
            _TDPair = tdPair;
        }

        private readonly TDPair _TDPair;
        public TDPair TDPair
        {
            get { return _TDPair; }
        }
    }
}
