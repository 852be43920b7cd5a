using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.Common.UI
{
    public class TDsEditEventArgs : System.EventArgs
    {
        public TDsEditEventArgs(TDPair tdPair)
        {
            TDPair = tdPair;
        }

        public TDPair TDPair { get; private set; }
    }
}
