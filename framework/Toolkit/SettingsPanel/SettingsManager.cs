/*
 * Keeps one process-wide list of settings owners. Register adds an owner once, Unregister removes
 * it, and Owners hands out a copy, so changing that array leaves the list alone.
 */
using System.Collections.Generic;

namespace Torrimex.Toolkit.SettingsPanel
{
    /// <summary>The objects whose settings can be looked at (the applications and their canvases).</summary>
    public class SettingsManager
    {
        private static readonly SettingsManager _Instance = new SettingsManager();
        private readonly List<object> _Owners = new List<object>();

        public static SettingsManager Instance
        {
            get { return _Instance; }
        }

        public object[] Owners
        {
            get { return _Owners.ToArray(); }
        }

        public void Register(object settingsOwner)
        {
            // Contains uses Equals, so an owner equal to one already listed is not added again.
            if (!_Owners.Contains(settingsOwner))
                _Owners.Add(settingsOwner);
        }

        public void Unregister(object settingsOwner)
        {
            _Owners.Remove(settingsOwner);
        }
    }
}
