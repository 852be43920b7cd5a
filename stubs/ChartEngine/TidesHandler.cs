using System;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.SharedLocalModules
{
    public class TidesHandler
    {
        public TidePosition Find(IGlobeContext g, GlobePoint pos) { throw new NotImplementedException(); }
        public void Suspend() { }
        public void Resume() { }
    }
}
