using System;
using System.Drawing;
using System.Windows.Forms;

namespace Torrimex.Obdatra.Common.UI
{
    public class InfoStatusBar : System.Windows.Forms.StatusBar
    {
        public Color BorderColor { get; set; }
        public StringAlignment LineAlignment { get; set; }
        public StringAlignment StringAlignment { get; set; }
        public StringFormatFlags StringFormatFlags { get; set; }
        public StringTrimming StringTrimming { get; set; }
    }
}
