namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>
    /// Where the heading comes from, shown as one letter of "USCR": unknown, heading sensor, course over ground, reserved.
    /// </summary>
    public enum HeadingSourceEnum
    {
        U = 0,
        S = 1,
        C = 2,
        R = 3
    }
}
