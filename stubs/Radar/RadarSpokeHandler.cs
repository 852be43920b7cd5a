// Stand-in for the radar spoke feed to the PPI overlay: the scanner stand-in sends no echo data, so only the switch is kept.
namespace Torrimex.Obdatra.SharedLocalModules
{
    public class RadarSpokeHandler
    {
        private bool _ProcessSpokes;
        public bool ProcessSpokes
        {
            get { return _ProcessSpokes; }
            set { _ProcessSpokes = value; }
        }
    }
}
