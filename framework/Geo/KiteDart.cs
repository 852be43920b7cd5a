namespace Torrimex.Obdatra.Geo
{
    /// <summary>
    /// The area ahead of a position: from the position out to the given length on the course,
    /// and as far on the courses HalfWidth to either side.
    /// </summary>
    public class KiteDart : GlobeArea
    {
        private readonly GlobePoint _Pos;
        private readonly Angle _Course;
        private readonly Distance _Length;

        public KiteDart(GlobePoint pos, Angle course, Distance length)
        {
            _Pos = pos;
            _Course = course;
            _Length = length;
        }

        private Angle _HalfWidth;
        public Angle HalfWidth
        {
            get { return _HalfWidth; }
            set { _HalfWidth = value; }
        }

        protected override GlobePoint[] Outline()
        {
            GlobeCalc calc = GlobeCalc.Instance(Curve.GreatCircle);
            return new[]
            {
                _Pos,
                calc.Move(_Pos, _Course - HalfWidth, _Length),
                calc.Move(_Pos, _Course, _Length),
                calc.Move(_Pos, _Course + HalfWidth, _Length)
            };
        }
    }
}
