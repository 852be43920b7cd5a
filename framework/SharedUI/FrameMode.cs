namespace Torrimex.Obdatra.SharedUI
{
    /// <summary>
    /// How a zoom frame's drag reads: Horizontal: dragged rightwards zooms in, leftwards zooms out; its width counts.
    /// </summary>
    public enum FrameMode
    {
        Horizontal
    }
}
