using System;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.Common.UI
{
    public class TDsEditEventArgs : System.EventArgs
    {
        public TDPair TDPair { get; }
    }
}
