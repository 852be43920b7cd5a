// Stand-in for the server node configuration: whether this node is the master, from the setting NodeIsMaster (default true).
namespace Torrimex.Obdatra.ServerStatusTracking
{
    public class NodeConfigHelper
    {
        private static readonly NodeConfigHelper _Instance = new NodeConfigHelper();
        public static NodeConfigHelper Instance
        {
            get { return _Instance; }
        }

        private readonly bool _IsMaster = NodeStatusRegister.Setting("NodeIsMaster");
        public bool IsMaster
        {
            get { return _IsMaster; }
        }
    }
}
