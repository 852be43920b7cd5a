/*
 * Stacks the given bitmaps top to bottom in a scrolling control, each zoomed into a full-width box
 * 240 pixels high.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Torrimex.Obdatra.Common.UI
{
    /// <summary>Pictures one below the other, scrolling.</summary>
    public class PictureList : System.Windows.Forms.UserControl
    {
        private const int PictureHeight = 240;

        public PictureList(Bitmap[] pictures)
        {
            AutoScroll = true;
            // Adding in reverse with top docking puts pictures[0] at the top, because later-added
            // top-docked controls sit above earlier ones.
            for (int i = pictures.Length - 1; i >= 0; i--)
            {
                PictureBox box = new PictureBox();
                box.Image = pictures[i];
                box.SizeMode = PictureBoxSizeMode.Zoom;
                box.Height = PictureHeight;
                box.Dock = DockStyle.Top;
                Controls.Add(box);
            }
        }
    }
}
