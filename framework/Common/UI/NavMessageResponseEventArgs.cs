namespace Torrimex.Obdatra.Common.UI
{
    public class NavMessageResponseEventArgs : System.EventArgs
    {
        public NavMessageResponseEventArgs(bool confirmed, string response)
        {
            _Confirmed = confirmed;
            _Response = response;
        }

        private readonly bool _Confirmed;
        /// <summary>True when the first button was pressed.</summary>
        public bool Confirmed
        {
            get { return _Confirmed; }
        }

        private readonly string _Response;
        /// <summary>The caption of the button pressed.</summary>
        public string Response
        {
            get { return _Response; }
        }
    }
}
