/*
 * Signature of handlers that receive a yes/no answer to a message, with the caption of the button
 * pressed.
 */
namespace Torrimex.Obdatra.Common.UI
{
    public delegate void NavMessageResponseDelegate(object sender, NavMessageResponseEventArgs e);
}
