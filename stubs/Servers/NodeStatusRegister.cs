// Stand-in for the server node status register: this node's online state, from the setting NodeOnline (default true).
using System.Configuration;

namespace Torrimex.Obdatra.ServerStatusTracking
{
    public class NodeStatusRegister
    {
        private static readonly NodeStatusRegister _Instance = new NodeStatusRegister();
        public static NodeStatusRegister Instance
        {
            get { return _Instance; }
        }

        private readonly bool _Online = Setting("NodeOnline");
        public bool Online
        {
            get { return _Online; }
        }

        /// <summary>
        /// A yes/no setting of this node from the application settings; true when it is not set.
        /// </summary>
        internal static bool Setting(string key)
        {
            bool value;
            return !bool.TryParse(ConfigurationManager.AppSettings[key], out value) || value;
        }
    }
}
