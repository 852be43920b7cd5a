/*
 * Zoom option values; only Horizontal is defined here.
 */
namespace Torrimex.Obdatra.SharedUI
{
    public enum ZoomOptions
    {
        Horizontal
    }
}
