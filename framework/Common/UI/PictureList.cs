using System;
using System.Drawing;
using System.Windows.Forms;

namespace Torrimex.Obdatra.Common.UI
{
    public class PictureList : System.Windows.Forms.UserControl
    {
        public PictureList(Bitmap[] pictures) { }
    }
}
