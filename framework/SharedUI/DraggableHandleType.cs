/*
 * Chooses which route resources a start or end handle is drawn with.
 */
namespace Torrimex.Obdatra.SharedUI
{
    public enum DraggableHandleType
    {
        Start,
        End
    }
}
