/*
 * One of a Layer's three flags, matching its Visible, Findable and Enabled properties.
 */
namespace Torrimex.Obdatra.UICanvas
{
    public enum LayerSetting
    {
        Visible,
        Findable,
        Enabled
    }
}
