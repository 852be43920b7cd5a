/*
 * Line kinds; GlobeCalc treats Rhumb and Loxodrome alike, and Geodesic and GreatCircle alike.
 */
namespace Torrimex.Obdatra.Geo
{
    public enum Curve
    {
        Loxodrome,
        Geodesic,
        Rhumb,
        GreatCircle
    }
}
