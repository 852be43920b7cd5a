/*
 * Signature for handlers that receive an edited TD pair in TDsEditEventArgs.
 */
namespace Torrimex.Obdatra.Common.UI
{
    public delegate void TDsChangedEventHandler(object sender, TDsEditEventArgs e);
}
