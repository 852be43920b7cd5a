// Stand-in for the C-Map 3D chart engine, which the chart pane only suspends and resumes with the 2D engine.
namespace Torrimex.Obdatra.SharedLocalModules
{
    public class Chart3DHandler
    {
        public void Suspend() { }
        public void Resume() { }
    }
}
