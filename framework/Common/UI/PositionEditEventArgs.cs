using System;
using Torrimex.Obdatra.Geo;
using Torrimex.Toolkit.AbstractNavClasses;

namespace Torrimex.Obdatra.Common.UI
{
    public class PositionEditEventArgs : System.EventArgs
    {
        public GlobePoint Position { get; }
    }
}
