namespace Torrimex.Obdatra.Common.UI
{
    public class ImageSelectedEventArgs : System.EventArgs
    {
        public ImageSelectedEventArgs(string selectedImageKey, int selectedColor)
        {
            SelectedImageKey = selectedImageKey;
            SelectedColor = selectedColor;
        }

        public string SelectedImageKey { get; private set; }
        public int SelectedColor { get; private set; }
    }
}
