namespace Torrimex.Obdatra.Common.UI
{
    public delegate void ImageSelectedDelegate(object sender, ImageSelectedEventArgs e);
}
