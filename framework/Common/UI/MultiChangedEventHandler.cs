/*
 * Handler signature for events passing a key's new value as MultiChangedEventArgs.
 */
namespace Torrimex.Obdatra.Common.UI
{
    public delegate void MultiChangedEventHandler(object sender, MultiChangedEventArgs e);
}
