namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>
    /// The direction the chart shows up: north, the course over ground or the vessel's heading.
    /// </summary>
    public enum Orientation
    {
        NorthUp,
        CourseUp,
        VesselHeading
    }
}
