using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.Common.UI
{
    public class PositionEditEventArgs : System.EventArgs
    {
        public PositionEditEventArgs(GlobePoint position)
        {
            Position = position;
        }

        public GlobePoint Position { get; private set; }
    }
}
