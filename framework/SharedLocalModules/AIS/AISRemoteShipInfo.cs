/*
 * Holds the latest report of one AIS ship and, while asked to, the trail of places it has been.
 * Update copies a newer report's name, position, course and speed over this one. When recording is
 * on and the ship moved, it first keeps the old position. ClearHistory empties the trail and
 * leaves the current state as it is.
 */
using System.Collections.Generic;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.SharedLocalModules.AIS
{
    /// <summary>
    /// A ship seen by AIS, keyed by its MMSI (ID); History holds its earlier positions while
    /// tracking history is on.
    /// </summary>
    public class AISRemoteShipInfo
    {
        private readonly List<GlobePoint> _History = new List<GlobePoint>();

        public AISRemoteShipInfo(string id, string name, GlobePoint? position, Angle course, Speed speed)
        {
            _ID = id;
            Name = name;
            Position = position;
            Course = course;
            Speed = speed;
        }

        private readonly string _ID;
        public string ID
        {
            get { return _ID; }
        }

        private string _Name;
        public string Name
        {
            get { return _Name; }
            private set { _Name = value; }
        }

        private GlobePoint? _Position;
        public GlobePoint? Position
        {
            get { return _Position; }
            private set { _Position = value; }
        }

        private Angle _Course;
        public Angle Course
        {
            get { return _Course; }
            private set { _Course = value; }
        }

        private Speed _Speed;
        public Speed Speed
        {
            get { return _Speed; }
            private set { _Speed = value; }
        }

        public IList<GlobePoint> History
        {
            // Callers get a read-only view over the live list, so positions added by later Update
            // calls show through a view taken earlier.
            get { return _History.AsReadOnly(); }
        }

        internal void Update(AISRemoteShipInfo report, bool recordHistory)
        {
            // Only a real move is recorded: both positions must be known and differ exactly. A
            // repeated report or one without a position adds nothing, and the ID is never
            // overwritten.
            if (recordHistory && Position != null && report.Position != null && !Position.Value.ExactlyEquals(report.Position.Value))
                _History.Add(Position.Value);
            Name = report.Name;
            Position = report.Position;
            Course = report.Course;
            Speed = report.Speed;
        }

        internal void ClearHistory()
        {
            _History.Clear();
        }
    }
}
