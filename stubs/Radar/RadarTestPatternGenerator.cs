// Stand-in for the radar test pattern generator (switched on from the test-values form).
namespace Torrimex.Obdatra.SharedLocalModules
{
    public class RadarTestPatternGenerator
    {
        private bool _Enabled;
        public bool Enabled
        {
            get { return _Enabled; }
            set { _Enabled = value; }
        }
    }
}
