/*
 * Read-only setting that tells target drawing whether to show CPA.
 */
namespace Torrimex.Obdatra.Applications.AbstractChart
{
    public interface ISharedTargetUISettings
    {
        bool ShowCPA { get; }
    }
}
