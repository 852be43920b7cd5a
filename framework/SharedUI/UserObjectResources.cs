/*
 * Holds the waypoint drawing resources: a fixed table of icon colours indexed by a waypoint's
 * colour ID, two shared pens indexed by UOColorEnum, and the text brush. There are two instances,
 * one per handle type, and both are built the same way. The parameterless Instance returns the
 * start one. SetPalette rebuilds the pens and the brush from Palette.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Torrimex.Obdatra.SharedUI
{
    /// <summary>
    /// Colours, pens and brushes of waypoint (user object) shapes for the current palette; one set per handle type (alike).
    /// </summary>
    public class UserObjectResources
    {
        // Icon colours by a user object's ColorID (0: the default colour).
        private static readonly Color[] _IconColors =
        {
            Color.Black, Color.Red, Color.Green, Color.Blue, Color.DarkOrange, Color.Magenta, Color.DarkCyan, Color.Yellow, Color.White
        };

        private static readonly UserObjectResources _Start = new UserObjectResources();
        private static readonly UserObjectResources _End = new UserObjectResources();

        /// <summary>
        /// The order must follow UOColorEnum: index 0 is the dashed warning-zone pen and index 1 is
        /// the selection pen.
        /// </summary>
        private System.Drawing.Pen[] _SharedPens;

        private UserObjectResources()
        {
            SetPalette();
        }

        /// <summary>
        /// The same object as Instance(DraggableHandleType.Start).
        /// </summary>
        public static UserObjectResources Instance()
        {
            return _Start;
        }

        public static UserObjectResources Instance(DraggableHandleType type)
        {
            return type == DraggableHandleType.Start ? _Start : _End;
        }

        public static int ColorCount
        {
            get { return _IconColors.Length; }
        }

        private System.Drawing.Brush _TextBrush;
        public System.Drawing.Brush TextBrush
        {
            get { return _TextBrush; }
            private set { _TextBrush = value; }
        }

        public Color GetColor(byte colorIndex)
        {
            // An index past the table falls back to index 0, so with nine colours a ColorID of 9
            // or 200 gives the first colour. A byte cannot be negative.
            return Palette.Adjust(_IconColors[colorIndex < _IconColors.Length ? colorIndex : 0]);
        }

        public System.Drawing.Pen GetSharedPen(UOColorEnum color)
        {
            // The enum value is used directly as the array index, so any value added to
            // UOColorEnum needs a matching pen in SetPalette.
            return _SharedPens[(int)color];
        }

        public void SetPalette()
        {
            System.Drawing.Pen zone = Palette.NewPen(Pen.WarningZone, 2);
            zone.DashStyle = DashStyle.Dash;
            _SharedPens = new System.Drawing.Pen[] { zone, Palette.NewPen(Pen.Selected, 2) };
            TextBrush = Palette.NewBrush(Pen.Waypoint);
        }
    }
}
