namespace Torrimex.Obdatra.Common.UI
{
    public delegate void GridRowClickedEventHandler(object sender, GridRowSelectedEventArgs e);
}
