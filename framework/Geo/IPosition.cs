/*
 * Anything that has a globe position; GlobePoint returns itself.
 */
namespace Torrimex.Obdatra.Geo
{
    public interface IPosition
    {
        GlobePoint Position { get; }
    }
}
