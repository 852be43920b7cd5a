using System.Drawing;

namespace Torrimex.Obdatra.Geo
{
    /// <summary>
    /// What shapes draw with: the projection of the canvas (ToDev/ToGlobe), the Graphics while painting,
    /// the current pen, brush and font, and the canvas's shared pens and brushes by palette id.
    /// </summary>
    public interface IGlobeContext
    {
        Graphics Graphics { get; }
        System.Drawing.Font Font { get; }
        System.Drawing.Pen Pen { get; set; }
        System.Drawing.Brush Brush { get; set; }
        System.Drawing.Brush GetSharedBrush(int index);
        System.Drawing.Pen GetSharedPen(int index);
        IGraphicsSettings Save();
        void Restore(IGraphicsSettings settings);
        GlobePoint ToGlobe(Point p);
        Point ToDev(GlobePoint p);
    }
}
