/*
 * Carries one GlobePoint, fixed at construction and read-only, to the handlers of a position edit.
 */
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.Common.UI
{
    public class PositionEditEventArgs : System.EventArgs
    {
        public PositionEditEventArgs(GlobePoint position)
        {
            _Position = position;
        }

        private readonly GlobePoint _Position;
        public GlobePoint Position
        {
            get { return _Position; }
        }
    }
}
