namespace Torrimex.Obdatra.Common.UI
{
    public class MultiChangedEventArgs : System.EventArgs
    {
        public MultiChangedEventArgs(MultiButton eventTemplate)
        {
            _EventTemplate = eventTemplate;
        }

        private readonly MultiButton _EventTemplate;
        /// <summary>The new value: the chosen child, or the key itself (plain, slider and up/down keys).</summary>
        public MultiButton EventTemplate
        {
            get { return _EventTemplate; }
        }
    }
}
