using System;
using System.Windows.Forms;

namespace Torrimex.Obdatra.Common.UI
{
    public class ObdatraPanel : System.Windows.Forms.Panel
    {
    }
}
