/*
 * An immutable pair of course and speed, with the course kept as given, not normalised.
 */
namespace Torrimex.Obdatra.Geo
{
    public struct Vector
    {
        private readonly Angle _Course;
        private readonly Speed _Speed;

        public Vector(Angle course, Speed speed)
        {
            _Course = course;
            _Speed = speed;
        }

        public Angle Course { get { return _Course; } }

        public Speed Speed { get { return _Speed; } }
    }
}
