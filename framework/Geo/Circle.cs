/*
 * A circle drawn as a 72-corner polygon, one corner every 5°, each placed by a great-circle Move
 * from the centre out to the radius.
 */
namespace Torrimex.Obdatra.Geo
{
    public class Circle : GlobeArea
    {
        private const int Corners = 72;

        private readonly GlobePoint _Center;
        private readonly Distance _Radius;

        public Circle(GlobePoint center, Distance radius)
        {
            _Center = center;
            _Radius = radius;
        }

        public Distance Radius { get { return _Radius; } }

        protected override GlobePoint[] Outline()
        {
            GlobeCalc calc = GlobeCalc.Instance(Curve.GreatCircle);
            GlobePoint[] points = new GlobePoint[Corners];
            for (int i = 0; i < Corners; i++)
            {
                // Corner i lies on course i * 5°, so corner 18 is due east at 90°.
                points[i] = calc.Move(_Center, Angle.Deg(i * 360.0 / Corners), _Radius);
            }
            return points;
        }
    }
}
