using System;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Toolkit.AbstractNavClasses
{
    public class Position
    {
        public static implicit operator GlobePoint(Position p) { throw new NotImplementedException(); }
    }
}
