/*
 * Length and course between two points, as GlobeCalc gives for either line kind.
 */
namespace Torrimex.Obdatra.Geo
{
    public interface IGlobeCalc
    {
        Distance Length(GlobePoint a, GlobePoint b);
        Angle Course(GlobePoint a, GlobePoint b);
    }
}
