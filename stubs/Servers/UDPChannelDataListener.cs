using System;

namespace Torrimex.Obdatra.UDPChannelDataListener
{
    public class UDPChannelDataListener
    {
        public static UDPChannelDataListener Instance { get; }
        public bool ShowChannelViewer { get; set; }
    }
}
