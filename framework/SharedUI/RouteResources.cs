/*
 * Holds the pens and brushes used to draw routes. Each of the two static instances builds them
 * from Palette when it is created, and SetPalette rebuilds them. Instance picks one of the two
 * sets by handle type. The sets differ only in HandleBrush, which takes the start or the end
 * handle colour. SetPalette replaces every property with a new object, so a caller that reads a
 * property after a palette change gets the new object, while one that kept the old object still
 * draws with the old colour.
 */
using System.Drawing.Drawing2D;

namespace Torrimex.Obdatra.SharedUI
{
    /// <summary>
    /// Pens and brushes of route shapes for the current palette; one set per handle type (the start and the end point
    /// of a route get their own handle colour).
    /// </summary>
    public class RouteResources
    {
        /// <summary>
        /// Both sets are built in the static initializer, which calls SetPalette, so Palette must
        /// be ready the first time this class is used.
        /// </summary>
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
            // Any value other than Start, including one outside the enum, returns the end set.
            return type == DraggableHandleType.Start ? _Start : _End;
        }

        private System.Drawing.Pen _RoutePen;
        public System.Drawing.Pen RoutePen
        {
            get { return _RoutePen; }
            private set { _RoutePen = value; }
        }

        private System.Drawing.Pen _ActivePen;
        public System.Drawing.Pen ActivePen
        {
            get { return _ActivePen; }
            private set { _ActivePen = value; }
        }

        private System.Drawing.Pen _EditPen;
        public System.Drawing.Pen EditPen
        {
            get { return _EditPen; }
            private set { _EditPen = value; }
        }

        private System.Drawing.Pen _SelectedPen;
        public System.Drawing.Pen SelectedPen
        {
            get { return _SelectedPen; }
            private set { _SelectedPen = value; }
        }

        private System.Drawing.Pen _RubberBandPen;
        public System.Drawing.Pen RubberBandPen
        {
            get { return _RubberBandPen; }
            private set { _RubberBandPen = value; }
        }

        private System.Drawing.Brush _PointBrush;
        public System.Drawing.Brush PointBrush
        {
            get { return _PointBrush; }
            private set { _PointBrush = value; }
        }

        private System.Drawing.Brush _HandleBrush;
        public System.Drawing.Brush HandleBrush
        {
            get { return _HandleBrush; }
            private set { _HandleBrush = value; }
        }

        /// <summary>
        /// The constructor calls this once per set, so after a palette change it has to be called
        /// on each of the two instances.
        /// </summary>
        public void SetPalette()
        {
            RoutePen = Palette.NewPen(Pen.Route, 2);
            ActivePen = Palette.NewPen(Pen.ActiveRoute, 3);
            EditPen = Palette.NewPen(Pen.EditRoute, 2);
            SelectedPen = Palette.NewPen(Pen.Selected, 2);
            // The rubber band uses the edit colour at width 1 and is dashed on the next line,
            // which sets it apart from the width-2 edit pen.
            RubberBandPen = Palette.NewPen(Pen.EditRoute, 1);
            RubberBandPen.DashStyle = DashStyle.Dash;
            PointBrush = Palette.NewBrush(Pen.Route);
            // This is the only member that depends on _Type, so the two sets share every colour
            // except this one.
            HandleBrush = Palette.NewBrush(_Type == DraggableHandleType.Start ? Pen.StartHandle : Pen.EndHandle);
        }
    }
}
