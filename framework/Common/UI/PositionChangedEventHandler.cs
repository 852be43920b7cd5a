/*
 * Signature for handlers that receive an edited position in PositionEditEventArgs.
 */
namespace Torrimex.Obdatra.Common.UI
{
    public delegate void PositionChangedEventHandler(object sender, PositionEditEventArgs e);
}
