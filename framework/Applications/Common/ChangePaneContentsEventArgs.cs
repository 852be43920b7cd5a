using System;

namespace Torrimex.Obdatra.Applications.Common
{
    public class ChangePaneContentsEventArgs : System.EventArgs
    {
        public string View { get; }
    }
}
