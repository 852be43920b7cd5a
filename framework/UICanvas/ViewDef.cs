using System;
using Torrimex.Obdatra.Geo;
using Torrimex.Toolkit.AbstractNavClasses;

namespace Torrimex.Obdatra.UICanvas
{
    public class ViewDef
    {
        public ViewDef(string viewID, string panelName) { }
        public ViewDef(string viewID, string panelName, InteractionHandlerCreator creator) { }
        public string Name { get; }
        public string PanelName { get; }
        public InteractionHandlerCreator Creator { get; }
        public GlobePoint Position { get; }
    }
}
