/*
 * Carries the details of an image selection: the image key and a colour. Both are set once by the
 * constructor and read through get-only properties.
 */
namespace Torrimex.Obdatra.Common.UI
{
    public class ImageSelectedEventArgs : System.EventArgs
    {
        public ImageSelectedEventArgs(string selectedImageKey, int selectedColor)
        {
            _SelectedImageKey = selectedImageKey;
            _SelectedColor = selectedColor;
        }

        private readonly string _SelectedImageKey;
        public string SelectedImageKey
        {
            get { return _SelectedImageKey; }
        }

        /// <summary>
        /// The colour is an int stored as given; this type does not interpret it.
        /// </summary>
        private readonly int _SelectedColor;
        public int SelectedColor
        {
            get { return _SelectedColor; }
        }
    }
}
