namespace Torrimex.Obdatra.Applications.AbstractChart
{
    public enum WaypointEditMode
    {
        Normal,
        Add,
        Split,
        Merge,
        Move,
        AddAfter,
        ModifySelected
    }
}
