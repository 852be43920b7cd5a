namespace Torrimex.Obdatra.SharedUI
{
    /// <summary>
    /// The shared pens of UserObjectResources.
    /// </summary>
    public enum UOColorEnum
    {
        WarningZone,
        Selected
    }
}
