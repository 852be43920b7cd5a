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

        public System.Drawing.Pen TrackPen { get; private set; }
        public System.Drawing.Brush ArrowBrush { get; private set; }

        public void SetPalette()
        {
            TrackPen = Palette.NewPen(Pen.Track, 2);
            ArrowBrush = Palette.NewBrush(Pen.Track);
        }
    }
}
