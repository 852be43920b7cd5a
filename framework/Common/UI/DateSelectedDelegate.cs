namespace Torrimex.Obdatra.Common.UI
{
    public delegate void DateSelectedDelegate(object sender, DateSelectedEventArgs e);
}
