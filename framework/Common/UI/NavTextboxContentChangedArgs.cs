/*
 * Carries a box's new text to NavTextboxContentChangedEventHandler handlers. The text is fixed at
 * construction.
 */
namespace Torrimex.Obdatra.Common.UI
{
    public class NavTextboxContentChangedArgs : System.EventArgs
    {
        public NavTextboxContentChangedArgs(string newContent)
        {
            _NewContent = newContent;
        }

        private readonly string _NewContent;
        public string NewContent
        {
            get { return _NewContent; }
        }
    }
}
