using System;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.SharedLocalModules
{
    public class RadarTargetHandler
    {
        public void AcquireTarget(GlobePoint pos) { }
        public void DeleteTarget(Guid id) { }
        public void DeleteAllTargets() { }
        public void AttachCanvas(IMapCanvas canvas) { }
        public void DetachCanvas(IMapCanvas canvas) { }
    }
}
