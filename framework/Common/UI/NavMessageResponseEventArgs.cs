namespace Torrimex.Obdatra.Common.UI
{
    public class NavMessageResponseEventArgs : System.EventArgs
    {
        public NavMessageResponseEventArgs(bool confirmed, string response)
        {
            Confirmed = confirmed;
            Response = response;
        }

        /// <summary>True when the first button was pressed.</summary>
        public bool Confirmed { get; private set; }

        /// <summary>The caption of the button pressed.</summary>
        public string Response { get; private set; }
    }
}
