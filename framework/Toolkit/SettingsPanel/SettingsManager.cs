using System;

namespace Torrimex.Toolkit.SettingsPanel
{
    public class SettingsManager
    {
        public static SettingsManager Instance { get; }
        public void Register(object settingsOwner) { }
        public void Unregister(object settingsOwner) { }
    }
}
