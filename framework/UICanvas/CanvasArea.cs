/*
 * Four named values, up, down, left and right, for areas of the canvas.
 */
namespace Torrimex.Obdatra.UICanvas
{
    public enum CanvasArea
    {
        Up,
        Down,
        Left,
        Right
    }
}
