using System;

namespace Torrimex.Obdatra.SetupProperties
{
    public class GlobalProperties
    {
        public static GlobalProperties Instance { get; }
        public bool NavigationPhantomLoran { get; }
        public short NavigationGRIIndex { get; }
        public string NavigationTDs { get; }
    }
}
