// Stand-in for the C-Map chart engine (a renderer): what ChartHandler.Implementation hands to CMapCanvas.
using System;
using Torrimex.Obdatra.SharedLocalModules;

namespace Torrimex.Obdatra.Applications.Chart.CMap
{
    public class CMapEngine
    {
        public bool Available { get; }
        public void Suspend() { }
        public void Resume() { }
        public ChartHandler.VADInfo[] GetSupplementaryDatabases() { throw new NotImplementedException(); }
        public void SetLayerEnabled(int vadID, bool enabled) { }
    }
}
