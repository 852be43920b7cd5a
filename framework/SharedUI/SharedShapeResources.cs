/*
 * Holds one shared set of pens and brushes for drawing vessels, AIS targets, navigation lines and
 * the pan zone. The single static instance builds this set when it is created. SetPalette replaces
 * every member with a new object from Palette, so it has to be called after the palette changes.
 * Callers should read the properties at draw time instead of keeping them.
 */
using System.Drawing.Drawing2D;

namespace Torrimex.Obdatra.SharedUI
{
    /// <summary>
    /// Pens and brushes of the vessel, AIS, navigation and pan-zone shapes for the current palette.
    /// </summary>
    public class SharedShapeResources
    {
        /// <summary>
        /// Created in the static initializer, so Palette is first used when this class is first
        /// touched.
        /// </summary>
        private static readonly SharedShapeResources _Instance = new SharedShapeResources();

        private SharedShapeResources()
        {
            SetPalette();
        }

        public static SharedShapeResources Instance
        {
            get { return _Instance; }
        }

        private System.Drawing.Pen _VesselPen;
        public System.Drawing.Pen VesselPen
        {
            get { return _VesselPen; }
            private set { _VesselPen = value; }
        }

        private System.Drawing.Brush _VesselBrush;
        public System.Drawing.Brush VesselBrush
        {
            get { return _VesselBrush; }
            private set { _VesselBrush = value; }
        }

        private System.Drawing.Pen _AISPen;
        public System.Drawing.Pen AISPen
        {
            get { return _AISPen; }
            private set { _AISPen = value; }
        }

        private System.Drawing.Brush _AISBrush;
        public System.Drawing.Brush AISBrush
        {
            get { return _AISBrush; }
            private set { _AISBrush = value; }
        }

        private System.Drawing.Pen _NavigationPen;
        public System.Drawing.Pen NavigationPen
        {
            get { return _NavigationPen; }
            private set { _NavigationPen = value; }
        }

        private System.Drawing.Brush _PanZoneBrush;
        public System.Drawing.Brush PanZoneBrush
        {
            get { return _PanZoneBrush; }
            private set { _PanZoneBrush = value; }
        }

        /// <summary>
        /// Every pen is 2 pixels wide. The vessel and AIS brushes use the same colour as their
        /// pens, so filled and outlined parts match.
        /// </summary>
        public void SetPalette()
        {
            VesselPen = Palette.NewPen(Pen.Vessel, 2);
            VesselBrush = Palette.NewBrush(Pen.Vessel);
            AISPen = Palette.NewPen(Pen.AIS, 2);
            AISBrush = Palette.NewBrush(Pen.AIS);
            NavigationPen = Palette.NewPen(Pen.Navigation, 2);
            // Of the pens here, only the navigation line is dashed.
            NavigationPen.DashStyle = DashStyle.Dash;
            PanZoneBrush = Palette.NewBrush(Pen.PanZone);
        }
    }
}
