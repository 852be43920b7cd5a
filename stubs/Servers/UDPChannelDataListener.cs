// Stand-in for the UDP channel data listener of the master node: its viewer lists the data channels heard (none on a single node).
using System.Windows.Forms;

namespace Torrimex.Obdatra.UDPChannelDataListener
{
    public class UDPChannelDataListener
    {
        private Form _Viewer;

        private static readonly UDPChannelDataListener _Instance = new UDPChannelDataListener();
        public static UDPChannelDataListener Instance
        {
            get { return _Instance; }
        }

        public bool ShowChannelViewer
        {
            get { return _Viewer != null; }
            set
            {
                if (value == ShowChannelViewer)
                {
                    return;
                }
                if (value)
                {
                    _Viewer = new Form { Text = "Channels", Width = 320, Height = 240, FormBorderStyle = FormBorderStyle.SizableToolWindow };
                    _Viewer.Controls.Add(new ListBox { Dock = DockStyle.Fill });
                    _Viewer.FormClosed += delegate { _Viewer = null; };
                    _Viewer.Show();
                }
                else
                {
                    _Viewer.Close();
                }
            }
        }
    }
}
