using System;
using System.Drawing;
using Torrimex.Obdatra.SharedUI;
using Pen = Torrimex.Obdatra.SharedUI.Pen;
using Brush = Torrimex.Obdatra.SharedUI.Brush;
using Font = Torrimex.Obdatra.SharedUI.Font;

namespace Torrimex.Obdatra.Geo
{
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
