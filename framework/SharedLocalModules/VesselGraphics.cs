using System;

namespace Torrimex.Obdatra.SharedLocalModules
{
    public enum VesselGraphics
    {
        
    }
}
