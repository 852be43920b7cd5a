using System;

namespace Torrimex.Obdatra.Common.UI
{
    public class ImageSelectedEventArgs : System.EventArgs
    {
        public string SelectedImageKey { get; }
        public int SelectedColor { get; }
    }
}
