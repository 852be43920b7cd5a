/*
 * Holds the single shared pen and arrow brush for tracks. Both take the track colour, so the
 * arrows match the line. The constructor builds them once when the instance is first created, and
 * SetPalette rebuilds them after a palette change.
 */
namespace Torrimex.Obdatra.SharedUI
{
    /// <summary>
    /// Pens and brushes of track shapes for the current palette.
    /// </summary>
    public class TrackResources
    {
        private static readonly TrackResources _Instance = new TrackResources();

        private TrackResources()
        {
            SetPalette();
        }

        public static TrackResources Instance
        {
            get { return _Instance; }
        }

        private System.Drawing.Pen _TrackPen;
        public System.Drawing.Pen TrackPen
        {
            get { return _TrackPen; }
            private set { _TrackPen = value; }
        }

        private System.Drawing.Brush _ArrowBrush;
        public System.Drawing.Brush ArrowBrush
        {
            get { return _ArrowBrush; }
            private set { _ArrowBrush = value; }
        }

        public void SetPalette()
        {
            // The line is 2 pixels wide, and the arrow fill uses the same colour.
            TrackPen = Palette.NewPen(Pen.Track, 2);
            ArrowBrush = Palette.NewBrush(Pen.Track);
        }
    }
}
