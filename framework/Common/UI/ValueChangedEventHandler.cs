/*
 * Signature for handlers that receive a new float value in ValueChangedEventArgs.
 */
namespace Torrimex.Obdatra.Common.UI
{
    public delegate void ValueChangedEventHandler(object sender, ValueChangedEventArgs e);
}
