/*
 * Edits a route shape's points from mouse events and keeps the shape's point list, the named
 * layer's shape list and the handler's selection in step. A press records its location and either
 * arms a drag of the point under it (Edit) or, with ClickHold, places a new point at once and
 * drags it. Moves drag once the cursor leaves the press point's DragThreshold neighbourhood. The
 * release then finishes the drag with snapping, treats the gesture as a click, or selects the
 * pressed point. After each release, and on moves when enabled, the rubber band start is
 * recomputed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedUI;

namespace Torrimex.Obdatra.UICanvas.InteractionHandlers
{
    /// <summary>
    /// Edits a route shape on its layer. Clicks: Add appends a point, AddAfter inserts one after the selected point
    /// (a click on a point selects it), Split inserts one on the nearest leg, Merge removes the clicked point; Edit drags
    /// points (a click selects one; with SelectMultiple clicks toggle points in the selection, which drags as a whole).
    /// Snap: a placed or dropped point takes the position of the waypoint under the cursor and links to it.
    /// ClickHold places points on the press and drags them until the release; MouseOver shows the move cursor over
    /// points; RedrawOnMouseMoveEnabled draws the rubber band to the cursor (CurrentPosition) while adding.
    /// </summary>
    public class RouteEditIH : InteractionHandler
    {
        /// <summary>
        /// Passed to ShapeGeometry.Near with the press point; while the cursor stays near it, a
        /// press on a point still counts as a click that selects it.
        /// </summary>
        private const int DragThreshold = 3;

        private readonly RouteShape _Shape;
        private readonly string _LayerName;
        /// <summary>
        /// Selected points in selection order; the last one anchors AddAfter inserts and the rubber
        /// band. Select and ClearSelection keep each point's Selected flag matching membership
        /// here.
        /// </summary>
        private readonly List<RoutePointShape> _Selection = new List<RoutePointShape>();
        /// <summary>
        /// Point pressed or being dragged between MouseDown and MouseUp; null otherwise.
        /// </summary>
        private RoutePointShape _Dragged;
        private Point _Down;
        /// <summary>
        /// Previous drag location; Drag moves selected points by the step since this point, not
        /// since _Down.
        /// </summary>
        private Point _Last;
        /// <summary>
        /// Set only by a MouseDown this handler used, so a release whose press it did not take is
        /// ignored.
        /// </summary>
        private bool _Pressed;
        /// <summary>
        /// Once set, the release finishes a drag instead of selecting the pressed point.
        /// </summary>
        private bool _Moved;

        public RouteEditIH(RouteShape shape, string layerName)
        {
            _Shape = shape;
            _LayerName = layerName;
        }

        private bool _Snap;
        public bool Snap
        {
            get { return _Snap; }
            set { _Snap = value; }
        }

        private GlobePoint _CurrentPosition;
        public GlobePoint CurrentPosition
        {
            get { return _CurrentPosition; }
            set { _CurrentPosition = value; }
        }

        private PolylineEditMode _Mode;
        public PolylineEditMode Mode
        {
            get { return _Mode; }
            set { _Mode = value; }
        }

        private bool _ClickHold;
        public bool ClickHold
        {
            get { return _ClickHold; }
            set { _ClickHold = value; }
        }

        private bool _SelectMultiple;
        public bool SelectMultiple
        {
            get { return _SelectMultiple; }
            set { _SelectMultiple = value; }
        }

        private bool _MouseOver;
        public bool MouseOver
        {
            get { return _MouseOver; }
            set { _MouseOver = value; }
        }

        private bool _RedrawOnMouseMoveEnabled;
        public bool RedrawOnMouseMoveEnabled
        {
            get { return _RedrawOnMouseMoveEnabled; }
            set { _RedrawOnMouseMoveEnabled = value; }
        }

        public override bool MouseDown(object sender, MouseEventArgs ev, ref bool sticky)
        {
            // These presses return false so a cascade can offer them to the next handler.
            if (ev.Button != MouseButtons.Left || _Shape == null || Mode == PolylineEditMode.Default)
            {
                return false;
            }
            IGlobeContext g = Canvas.GetContext();
            _Pressed = true;
            _Moved = false;
            _Down = _Last = ev.Location;
            RoutePointShape hit = PointAt(g, ev.Location);
            // A press on empty space in Edit leaves _Dragged null, so the release becomes a click
            // that clears the selection.
            if (Mode == PolylineEditMode.Edit && hit != null)
            {
                _Dragged = hit;
            }
            else if (ClickHold && hit == null && (Mode == PolylineEditMode.Add || Mode == PolylineEditMode.AddAfter || Mode == PolylineEditMode.Split))
            {
                // ClickHold places the point on the press and sets _Moved, so moves drag it with
                // no threshold and the release snaps it.
                _Dragged = Place(g, ev.Location);
                _Moved = true;
                Canvas.Redraw();
            }
            // The press is used even when nothing was hit, so MouseUp will handle it.
            return true;
        }

        public override bool MouseMove(object sender, MouseEventArgs ev)
        {
            IGlobeContext g = Canvas.GetContext();
            // Updated on every move, also during a drag, as the rubber band end.
            CurrentPosition = g.ToGlobe(ev.Location);
            if (_Dragged != null && ev.Button == MouseButtons.Left)
            {
                // After _Moved is set the threshold is no longer checked, so the point keeps
                // following even back near the press point.
                if (_Moved || !ShapeGeometry.Near(ev.Location, _Down, DragThreshold))
                {
                    _Moved = true;
                    Drag(g, ev.Location);
                    Canvas.Redraw();
                }
                // While a point is held, each left-button move is used, even below the threshold.
                return true;
            }
            if (MouseOver && _Shape != null)
            {
                Canvas.SetCursor(PointAt(g, ev.Location) != null ? CursorManager.Instance.MoveCursor : CursorManager.Instance.EditCursor);
            }
            if (RedrawOnMouseMoveEnabled && _Shape != null)
            {
                bool shown = _Shape.RubberBandStart != null;
                UpdateRubberBand();
                // Redraws only if a band was shown before or is shown now, so moves outside adding
                // modes cause no redraw.
                if (shown || _Shape.RubberBandStart != null)
                {
                    Canvas.Redraw();
                }
            }
            // Cursor and rubber band updates do not use the move, so later handlers still see it.
            return false;
        }

        public override bool MouseUp(object sender, MouseEventArgs ev)
        {
            if (!_Pressed)
            {
                return false;
            }
            _Pressed = false;
            IGlobeContext g = Canvas.GetContext();
            if (_Dragged == null)
            {
                // No point was held: the click places, removes, clears or selects depending on the
                // mode.
                Click(g, ev.Location);
            }
            else if (_Moved)
            {
                // The last step brings the points to the release location; then only the held
                // point is moved to the snapped position, and its WaypointID is replaced even when
                // nothing snapped.
                Drag(g, ev.Location);
                Guid waypointID;
                _Dragged.Move(SnappedPosition(g, ev.Location, out waypointID));
                _Dragged.WaypointID = waypointID;
            }
            else
            {
                // Press and release on a point without dragging selects it, or toggles it with
                // SelectMultiple.
                Select(_Dragged);
            }
            _Dragged = null;
            // The point count or selection may have changed, so the band anchor is recomputed.
            UpdateRubberBand();
            Canvas.Redraw();
            return true;
        }

        public override void Reset()
        {
            // The shape's points stay as they are; only the gesture in progress, the selection and
            // the band are dropped.
            _Pressed = false;
            _Dragged = null;
            ClearSelection();
            if (_Shape != null)
            {
                _Shape.RubberBandStart = null;
            }
        }

        private void Click(IGlobeContext g, Point p)
        {
            RoutePointShape hit = PointAt(g, p);
            // Merge takes the point out of the selection, the shape and the layer; the layer's
            // Remove also calls its OnRemove.
            if (Mode == PolylineEditMode.Merge && hit != null)
            {
                _Selection.Remove(hit);
                _Shape.Remove(hit);
                Canvas.GetLayer(_LayerName).Remove(hit);
            }
            else if (Mode == PolylineEditMode.Edit)
            {
                // Any Edit click clears the selection; a press on a point never gets here because
                // MouseDown armed a drag for it.
                ClearSelection();
            }
            else if (hit == null && Mode != PolylineEditMode.Default && Mode != PolylineEditMode.Merge)
            {
                // Add, AddAfter, Split and Edit reach this branch, but Edit is already handled
                // above, so only the first three place points.
                Place(g, p);
            }
            else if (hit != null && Mode == PolylineEditMode.AddAfter)
            {
                // In AddAfter a click on a point makes it the anchor for the next insert.
                Select(hit);
            }
        }

        /// <summary>
        /// Makes a point at the screen point (snapped), puts it where the mode says and selects it.
        /// </summary>
        private RoutePointShape Place(IGlobeContext g, Point p)
        {
            Guid waypointID;
            RoutePointShape point = new RoutePointShape(_Shape, SnappedPosition(g, p, out waypointID));
            point.WaypointID = waypointID;
            // Appending is the default, used by Add and by AddAfter with no selection.
            int index = _Shape.Count;
            if (Mode == PolylineEditMode.Split)
            {
                // Inserted just after the leg index NearestLeg returns, e.g. 2 gives index 3; a
                // result of -1 gives 0, which is turned into an append, not an insert at the
                // front.
                index = _Shape.NearestLeg(g, p, double.MaxValue) + 1;
                index = index == 0 ? _Shape.Count : index;
            }
            else if (Mode == PolylineEditMode.AddAfter && _Selection.Count > 0)
            {
                index = _Shape.IndexOf(_Selection[_Selection.Count - 1]) + 1;
            }
            _Shape.Insert(index, point);
            Canvas.GetLayer(_LayerName).Add(point);
            // The new point becomes the only selection even with SelectMultiple, so AddAfter
            // chains further inserts after it.
            ClearSelection();
            Select(point);
            return point;
        }

        private void Drag(IGlobeContext g, Point p)
        {
            // E.g. _Last (10,10) and p (13,8) give (3,-2): each selected point moves 3 pixels
            // right and 2 up on screen.
            Size delta = new Size(p.X - _Last.X, p.Y - _Last.Y);
            _Last = p;
            // A held point outside the selection moves alone, straight to the cursor; otherwise
            // the whole selection shifts by the same screen offset.
            if (!_Selection.Contains(_Dragged))
            {
                _Dragged.Move(g.ToGlobe(p));
                return;
            }
            foreach (RoutePointShape point in _Selection)
            {
                point.Move(g.ToGlobe(g.ToDev(point.Position) + delta));
            }
        }

        /// <summary>
        /// The position at the screen point, or with Snap that of the waypoint shape there (whose id is given back).
        /// </summary>
        private GlobePoint SnappedPosition(IGlobeContext g, Point p, out Guid waypointID)
        {
            GlobePoint pos = g.ToGlobe(p);
            // Only the "WayPoint" layer is searched; FindFirst gives null when that layer is
            // disabled or not findable, and a hit that is not a UserObjectShape counts as no snap.
            UserObjectShape waypoint = Snap ? Canvas.GetLayer("WayPoint").FindFirst(g, pos) as UserObjectShape : null;
            waypointID = waypoint == null ? Guid.Empty : waypoint.ID;
            return waypoint == null ? pos : waypoint.Position;
        }

        private RoutePointShape PointAt(IGlobeContext g, Point p)
        {
            GlobePoint pos = g.ToGlobe(p);
            // Searched from the highest index down, so where points overlap the last one in the
            // shape wins.
            for (int i = _Shape.Count - 1; i >= 0; i--)
            {
                if (_Shape[i].Contains(g, pos))
                {
                    // Every element of the shape is expected to be a RoutePointShape; another type
                    // makes this cast throw.
                    return (RoutePointShape)_Shape[i];
                }
            }
            return null;
        }

        private void Select(RoutePointShape point)
        {
            if (!SelectMultiple)
            {
                ClearSelection();
            }
            // Remove returns true for a selected point, which is thus unselected; otherwise it is
            // selected and appended. Without SelectMultiple the list was just cleared, so this
            // always selects.
            point.Selected = !_Selection.Remove(point);
            if (point.Selected)
            {
                _Selection.Add(point);
            }
        }

        private void ClearSelection()
        {
            foreach (RoutePointShape point in _Selection)
            {
                point.Selected = false;
            }
            _Selection.Clear();
        }

        private void UpdateRubberBand()
        {
            // The band starts at the shape's last point, or in AddAfter at the last selected
            // point, and shows only while enabled and adding.
            RoutePointShape last = _Shape.Count > 0 ? (RoutePointShape)_Shape[_Shape.Count - 1] : null;
            if (Mode == PolylineEditMode.AddAfter && _Selection.Count > 0)
            {
                last = _Selection[_Selection.Count - 1];
            }
            bool adding = Mode == PolylineEditMode.Add || Mode == PolylineEditMode.AddAfter;
            _Shape.RubberBandStart = RedrawOnMouseMoveEnabled && adding ? last : null;
            // The end is set even when no band is shown.
            _Shape.RubberBandEnd = CurrentPosition;
        }
    }
}
