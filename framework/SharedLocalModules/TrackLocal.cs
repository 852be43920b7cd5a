using System;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.SharedLocalModules
{
    public class TrackLocal
    {
        public string Name { get; }
        public bool Display { get; }
        public bool ShowDirection { get; }
        public int TotalCount { get; }
        public Distance TotalDistance { get; }
    }
}
