// Stand-in for the radar test pattern generator (switched on from the test-values form).
namespace Torrimex.Obdatra.SharedLocalModules
{
    public class RadarTestPatternGenerator
    {
        public bool Enabled { get; set; }
    }
}
