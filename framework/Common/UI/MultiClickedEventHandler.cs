/*
 * Handler signature taking a sender and plain EventArgs, with no extra data.
 */
using System;

namespace Torrimex.Obdatra.Common.UI
{
    public delegate void MultiClickedEventHandler(object sender, EventArgs e);
}
