using System;

namespace Torrimex.Obdatra.Common.UI
{
    public delegate void EditFormClosedDelegate(object sender, EventArgs e);
}
