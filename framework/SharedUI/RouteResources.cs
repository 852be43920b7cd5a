using System.Drawing.Drawing2D;

namespace Torrimex.Obdatra.SharedUI
{
    /// <summary>
    /// Pens and brushes of route shapes for the current palette; one set per handle type (the start and the end point
    /// of a route get their own handle colour).
    /// </summary>
    public class RouteResources
    {
        private static readonly RouteResources _Start = new RouteResources(DraggableHandleType.Start);
        private static readonly RouteResources _End = new RouteResources(DraggableHandleType.End);

        private readonly DraggableHandleType _Type;

        private RouteResources(DraggableHandleType type)
        {
            _Type = type;
            SetPalette();
        }

        public static RouteResources Instance(DraggableHandleType type)
        {
            return type == DraggableHandleType.Start ? _Start : _End;
        }

        public System.Drawing.Pen RoutePen { get; private set; }
        public System.Drawing.Pen ActivePen { get; private set; }
        public System.Drawing.Pen EditPen { get; private set; }
        public System.Drawing.Pen SelectedPen { get; private set; }
        public System.Drawing.Pen RubberBandPen { get; private set; }
        public System.Drawing.Brush PointBrush { get; private set; }
        public System.Drawing.Brush HandleBrush { get; private set; }

        public void SetPalette()
        {
            RoutePen = Palette.NewPen(Pen.Route, 2);
            ActivePen = Palette.NewPen(Pen.ActiveRoute, 3);
            EditPen = Palette.NewPen(Pen.EditRoute, 2);
            SelectedPen = Palette.NewPen(Pen.Selected, 2);
            RubberBandPen = Palette.NewPen(Pen.EditRoute, 1);
            RubberBandPen.DashStyle = DashStyle.Dash;
            PointBrush = Palette.NewBrush(Pen.Route);
            HandleBrush = Palette.NewBrush(_Type == DraggableHandleType.Start ? Pen.StartHandle : Pen.EndHandle);
        }
    }
}
