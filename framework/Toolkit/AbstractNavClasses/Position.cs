/*
 * Wraps a GlobePoint and converts back to it implicitly, so a Position can be passed wherever a
 * GlobePoint is expected.
 */
using Torrimex.Obdatra.Geo;

namespace Torrimex.Toolkit.AbstractNavClasses
{
    public class Position
    {
        private readonly GlobePoint _Point;

        public Position(GlobePoint point)
        {
            _Point = point;
        }

        public static implicit operator GlobePoint(Position p)
        {
            return p._Point;
        }
    }
}
