using System;

namespace Torrimex.Obdatra.SharedLocalModules.AIS
{
    public enum AISDataSort
    {
        
    }
}
