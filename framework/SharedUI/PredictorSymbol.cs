using System.Drawing;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.SharedUI
{
    /// <summary>
    /// The predictor: a line along the ground vector as long as the vessel goes in the look-ahead time,
    /// with a mark for every minute when MinuteMarks is on.
    /// </summary>
    public class PredictorSymbol
    {
        private const int MarkHalfLength = 4;

        private readonly int _LinePen;
        private readonly int _MarkPen;

        /// <param name="linePen">palette id of the line</param>
        /// <param name="markPen">palette id of the minute marks</param>
        public PredictorSymbol(Canvas canvas, int linePen, int markPen)
        {
            _LinePen = linePen;
            _MarkPen = markPen;
        }

        private bool _MinuteMarks;
        public bool MinuteMarks
        {
            get { return _MinuteMarks; }
            set { _MinuteMarks = value; }
        }

        public virtual void DrawSymbol(IGlobeContext g, GlobePoint pos, Vector ground)
        {
            double speed = ground.Speed.InMetersPerSecond;
            if (speed <= 0)
            {
                return;
            }
            double length = (SharedModuleManager.NavSettingsHandler.LookAheadTime * ground.Speed).InMeters;
            ShapeGeometry s = new ShapeGeometry(g, pos, ground.Course);
            g.Graphics.DrawLine(g.GetSharedPen(_LinePen), s.Origin, s.At(length, 0));
            double minute = speed * 60;
            if (MinuteMarks && minute * s.PixelsPerMeter >= 3)
            {
                System.Drawing.Pen pen = g.GetSharedPen(_MarkPen);
                for (double d = minute; d <= length; d += minute)
                {
                    g.Graphics.DrawLine(pen, s.At(d, -MarkHalfLength), s.At(d, MarkHalfLength));
                }
            }
        }
    }
}
