using System.Drawing.Drawing2D;

namespace Torrimex.Obdatra.SharedUI
{
    /// <summary>
    /// Pens and brushes of the vessel, AIS, navigation and pan-zone shapes for the current palette.
    /// </summary>
    public class SharedShapeResources
    {
        private static readonly SharedShapeResources _Instance = new SharedShapeResources();

        private SharedShapeResources()
        {
            SetPalette();
        }

        public static SharedShapeResources Instance
        {
            get { return _Instance; }
        }

        public System.Drawing.Pen VesselPen { get; private set; }
        public System.Drawing.Brush VesselBrush { get; private set; }
        public System.Drawing.Pen AISPen { get; private set; }
        public System.Drawing.Brush AISBrush { get; private set; }
        public System.Drawing.Pen NavigationPen { get; private set; }
        public System.Drawing.Brush PanZoneBrush { get; private set; }

        public void SetPalette()
        {
            VesselPen = Palette.NewPen(Pen.Vessel, 2);
            VesselBrush = Palette.NewBrush(Pen.Vessel);
            AISPen = Palette.NewPen(Pen.AIS, 2);
            AISBrush = Palette.NewBrush(Pen.AIS);
            NavigationPen = Palette.NewPen(Pen.Navigation, 2);
            NavigationPen.DashStyle = DashStyle.Dash;
            PanZoneBrush = Palette.NewBrush(Pen.PanZone);
        }
    }
}
