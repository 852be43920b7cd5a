namespace Torrimex.Obdatra
{
    public enum ButtonState
    {
        Normal,
        Off,
        On,
        Enabled,
        Disabled,
        Inactive,
        Available
    }
}
