// Stand-in for the C-Map chart engine (a renderer): what ChartHandler.Implementation hands to CMapCanvas.
using System.Collections.Generic;
using Torrimex.Obdatra.SharedLocalModules;

namespace Torrimex.Obdatra.Applications.Chart.CMap
{
    public class CMapEngine
    {
        private ChartData _Data;

        public CMapEngine()
        {
            Resume();
        }

        public bool Available
        {
            get { return _Data != null; }
        }

        internal List<ChartCell> Cells
        {
            get { return _Data.Cells; }
        }

        internal List<ChartObject> Objects
        {
            get { return _Data.Objects; }
        }

        public void Suspend()
        {
            _Data = null;
        }

        public void Resume()
        {
            if (_Data == null)
            {
                _Data = ChartData.Load();
            }
        }

        public ChartHandler.VADInfo[] GetSupplementaryDatabases()
        {
            return _Data.Layers.ConvertAll(delegate(ChartLayer l) { return new ChartHandler.VADInfo(l.ID, l.Description, l.Enabled); }).ToArray();
        }

        public void SetLayerEnabled(int vadID, bool enabled)
        {
            _Data.Layers.Find(delegate(ChartLayer l) { return l.ID == vadID; }).Enabled = enabled;
        }

        internal bool IsLayerEnabled(int vadID)
        {
            return _Data.Layers.Exists(delegate(ChartLayer l) { return l.ID == vadID && l.Enabled; });
        }
    }
}
