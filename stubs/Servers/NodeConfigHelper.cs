// Stand-in for the server node configuration: whether this node is the master, from the setting NodeIsMaster (default true).
namespace Torrimex.Obdatra.ServerStatusTracking
{
    public class NodeConfigHelper
    {
        public static NodeConfigHelper Instance { get; } = new NodeConfigHelper();

        public bool IsMaster { get; } = NodeStatusRegister.Setting("NodeIsMaster");
    }
}
