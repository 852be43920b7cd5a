using System;

namespace Torrimex.Obdatra.Common.UI
{
    public class NavTextboxContentChangedArgs : System.EventArgs
    {
        public string NewContent { get; }
    }
}
