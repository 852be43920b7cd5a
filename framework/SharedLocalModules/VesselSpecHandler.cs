using System;

namespace Torrimex.Obdatra.SharedLocalModules
{
    public class VesselSpecHandler
    {
    }
}
