// Stand-in for the radar spoke feed to the PPI overlay: the scanner stand-in sends no echo data, so only the switch is kept.
namespace Torrimex.Obdatra.SharedLocalModules
{
    public class RadarSpokeHandler
    {
        public bool ProcessSpokes { get; set; }
    }
}
