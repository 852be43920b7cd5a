using System;
using System.Collections.Generic;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>
    /// A recorded track: the vessel's positions, oldest first, with the times they were recorded.
    /// </summary>
    public class TrackLocal
    {
        private readonly List<GlobePoint> _Points = new List<GlobePoint>();
        private readonly List<DateTime> _Times = new List<DateTime>();

        internal TrackLocal(string name)
        {
            ID = Guid.NewGuid();
            Name = name;
            Display = true;
            Points = _Points.AsReadOnly();
        }

        public Guid ID { get; }
        public string Name { get; internal set; }
        public bool Display { get; internal set; }
        public bool ShowDirection { get; internal set; }
        public int TotalCount { get { return _Points.Count; } }
        public Distance TotalDistance { get; private set; }
        public IList<GlobePoint> Points { get; }
        internal IList<DateTime> Times { get { return _Times; } }

        /// <summary>
        /// Adds the position unless it lies closer than minStepMeters to the last one.
        /// </summary>
        internal bool Add(GlobePoint pos, DateTime utc, double minStepMeters)
        {
            if (_Points.Count > 0)
            {
                Distance step = GlobeCalc.Instance(Curve.Rhumb).Length(_Points[_Points.Count - 1], pos);
                if (step.InMeters < minStepMeters)
                {
                    return false;
                }
                TotalDistance = TotalDistance + step;
            }
            _Points.Add(pos);
            _Times.Add(utc);
            return true;
        }
    }
}
