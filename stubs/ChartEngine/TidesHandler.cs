// Stand-in for the C-Map tide database: the tide stations of the chart data file.
using System;
using System.Collections.Generic;
using Torrimex.Obdatra.Applications.Chart.CMap;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.SharedLocalModules
{
    public class TidesHandler
    {
        private List<TidePosition> _Stations;

        public TidesHandler()
        {
            Resume();
        }

        /// <summary>
        /// The station nearest to the point within the chart query area, or null.
        /// </summary>
        public TidePosition Find(IGlobeContext g, GlobePoint pos)
        {
            List<TidePosition> near = ChartData.Near(g, pos, _Stations, delegate(TidePosition s) { return s.Position; });
            return near.Count > 0 ? near[0] : null;
        }

        internal IEnumerable<TidePosition> Stations
        {
            get { return _Stations; }
        }

        public TidePosition Station(Guid id)
        {
            return _Stations.Find(delegate(TidePosition s) { return s.ID == id; });
        }

        public void Suspend()
        {
            _Stations = new List<TidePosition>();
        }

        public void Resume()
        {
            _Stations = ChartData.Load().Stations;
        }
    }
}
