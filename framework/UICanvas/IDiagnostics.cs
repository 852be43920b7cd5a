/*
 * Checks consistency and repairs, each giving its result as a string.
 */
namespace Torrimex.Obdatra.UICanvas
{
    public interface IDiagnostics
    {
        string CheckConsistency();
        string Repair();
    }
}
