/*
 * Signature of handlers that are told the new text of an edited box.
 */
namespace Torrimex.Obdatra.Common.UI
{
    public delegate void NavTextboxContentChangedEventHandler(object sender, NavTextboxContentChangedArgs e);
}
