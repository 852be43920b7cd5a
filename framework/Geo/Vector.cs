using System;

namespace Torrimex.Obdatra.Geo
{
    public struct Vector
    {
        public Angle Course { get; }
        public Speed Speed { get; }
    }
}
