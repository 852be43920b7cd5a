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
            ID = id;
            Name = name;
            Position = position;
            Course = course;
            Speed = speed;
        }

        public string ID { get; }
        public string Name { get; private set; }
        public GlobePoint? Position { get; private set; }
        public Angle Course { get; private set; }
        public Speed Speed { get; private set; }

        public IList<GlobePoint> History
        {
            get { return _History.AsReadOnly(); }
        }

        internal void Update(AISRemoteShipInfo report, bool recordHistory)
        {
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
