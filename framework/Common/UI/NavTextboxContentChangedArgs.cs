namespace Torrimex.Obdatra.Common.UI
{
    public class NavTextboxContentChangedArgs : System.EventArgs
    {
        public NavTextboxContentChangedArgs(string newContent)
        {
            NewContent = newContent;
        }

        public string NewContent { get; private set; }
    }
}
