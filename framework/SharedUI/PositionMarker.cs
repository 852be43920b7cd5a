/*
 * Draws a marker at a position that Move can change. Hit testing counts anything within the
 * 8-pixel arm length. Only the cross symbol has a drawing, so any other symbol id draws nothing
 * but can still be hit.
 */
using System.Drawing;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.SharedUI
{
    /// <summary>
    /// A marker symbol at a position, drawn with a palette pen.
    /// </summary>
    public class PositionMarker : ShapeBase
    {
        private const int Arm = 8;

        private readonly int _Symbol;
        private readonly int _Pen;
        /// <summary>
        /// Not readonly: Move replaces it, and the next Draw and Contains use the new position.
        /// </summary>
        private GlobePoint _Position;

        public PositionMarker(int symbol, int pen, int font, GlobePoint pos)
        {
            _Symbol = symbol;
            _Pen = pen;
            _Position = pos;
        }

        public override bool Contains(IGlobeContext g, GlobePoint pos)
        {
            return ShapeGeometry.Near(g.ToDev(_Position), g.ToDev(pos), Arm);
        }

        public override void Draw(IGlobeContext g)
        {
            Point p = g.ToDev(_Position);
            // Shared pen looked up by palette id; it is not created here.
            System.Drawing.Pen pen = g.GetSharedPen(_Pen);
            if (_Symbol == Symbol.Cross)
            {
                // Two strokes of 2 × Arm = 16 pixels, one horizontal and one vertical, crossing at
                // the position.
                g.Graphics.DrawLine(pen, p.X - Arm, p.Y, p.X + Arm, p.Y);
                g.Graphics.DrawLine(pen, p.X, p.Y - Arm, p.X, p.Y + Arm);
            }
        }

        public override void Move(GlobePoint pos)
        {
            _Position = pos;
        }

        /// <summary>
        /// Symbol ids.
        /// </summary>
        public static class Symbol
        {
            public const int Cross = 1;
        }
    }
}
