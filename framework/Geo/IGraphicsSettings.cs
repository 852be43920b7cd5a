namespace Torrimex.Obdatra.Geo
{
    /// <summary>
    /// Drawing state saved by IGlobeContext.Save, for Restore.
    /// </summary>
    public interface IGraphicsSettings
    {
    }
}
