/*
 * Records a track as two parallel lists of positions and their UTC times. Only Add extends them,
 * and always together, so index i of Points and index i of Times belong to the same fix. Add
 * measures each offered position against the last kept one along a rhumb line and adds each kept
 * step to TotalDistance.
 */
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
        private readonly List<GlobePoint> _PointList = new List<GlobePoint>();
        private readonly List<DateTime> _Times = new List<DateTime>();

        /// <summary>
        /// Internal, so tracks are made only by code in the same assembly; each gets a fresh ID and
        /// starts displayed.
        /// </summary>
        internal TrackLocal(string name)
        {
            _ID = Guid.NewGuid();
            Name = name;
            Display = true;
            // A read-only view of the same list, so Points shows later additions without letting
            // callers change them.
            _Points = _PointList.AsReadOnly();
        }

        private readonly Guid _ID;
        public Guid ID
        {
            get { return _ID; }
        }

        private string _Name;
        public string Name
        {
            get { return _Name; }
            internal set { _Name = value; }
        }

        private bool _Display;
        public bool Display
        {
            get { return _Display; }
            internal set { _Display = value; }
        }

        private bool _ShowDirection;
        public bool ShowDirection
        {
            get { return _ShowDirection; }
            internal set { _ShowDirection = value; }
        }

        public int TotalCount { get { return _PointList.Count; } }

        private Distance _TotalDistance;
        public Distance TotalDistance
        {
            get { return _TotalDistance; }
            private set { _TotalDistance = value; }
        }

        private readonly IList<GlobePoint> _Points;
        public IList<GlobePoint> Points
        {
            get { return _Points; }
        }

        internal IList<DateTime> Times { get { return _Times; } }

        /// <summary>
        /// Adds the position unless it lies closer than minStepMeters to the last one.
        /// </summary>
        internal bool Add(GlobePoint pos, DateTime utc, double minStepMeters)
        {
            if (_PointList.Count > 0)
            {
                // The distance is measured from the last kept point, not the last offered one.
                // With minStepMeters 10 and offers 4 m apart in a line, the 4 m and 8 m ones are
                // dropped and the 12 m one is kept with a 12 m step.
                Distance step = GlobeCalc.Instance(Curve.Rhumb).Length(_PointList[_PointList.Count - 1], pos);
                if (step.InMeters < minStepMeters)
                {
                    return false;
                }
                TotalDistance = TotalDistance + step;
            }
            _PointList.Add(pos);
            _Times.Add(utc);
            return true;
        }
    }
}
