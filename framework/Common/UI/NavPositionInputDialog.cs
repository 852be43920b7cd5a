using System;
using Torrimex.Obdatra.Geo;
using Torrimex.Toolkit.AbstractNavClasses;

namespace Torrimex.Obdatra.Common.UI
{
    public class NavPositionInputDialog : global::Torrimex.Obdatra.Common.UI.NavDialog
    {
        public NavPositionInputDialog(string key) { }
        public event TDsChangedEventHandler TDsChanged;
        public event PositionChangedEventHandler PositionChanged;
        public GlobePoint Position { get; set; }
        public string PositionTitle { get; set; }
        public TDPair TDs { get; set; }
        public string TDsTitle { get; set; }
        public bool TDsVisible { get; set; }
    }
}
