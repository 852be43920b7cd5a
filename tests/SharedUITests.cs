/*
 * Tests the chart's interaction handlers and shape hit testing on a 400 by 300 pixel CMapCanvas
 * built for this class, without the rest of the application. Each test pushes a handler onto the
 * canvas view stack and feeds it synthetic left-button mouse events. A click is a down and an up
 * at one pixel, and a drag adds two moves, through the midpoint to the end. Positions are given in
 * pixels and turned into globe points through the canvas context, so results are compared back in
 * pixels with a one-pixel tolerance. xUnit builds the canvas for each test and calls Dispose after
 * it.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Torrimex.Obdatra.Applications.AbstractChart;
using Torrimex.Obdatra.Applications.Chart.CMap;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.SharedUI;
using Torrimex.Obdatra.SharedUI.RangeBearing;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.UICanvas.InteractionHandlers;
using Xunit;

namespace Torrimex.Obdatra.Tests
{
    public class SharedUITests : IDisposable
    {
        private readonly CMapCanvas _Canvas;
        private readonly IGlobeContext _G;

        public SharedUITests()
        {
            // A fixed size, centre and scale make each pixel map to the same globe point in every
            // run. The ChartViewHandler made here is later reached through the canvas to dispose
            // it.
            _Canvas = new CMapCanvas("SharedUITests", SharedModuleManager.ChartHandler.Implementation);
            _Canvas.Size = new Size(400, 300);
            _Canvas.Center = new GlobePoint(Angle.Deg(10), Angle.Deg(20));
            _Canvas.MapScale = 50000;
            _Canvas.Viewport.Browsing = true;
            new ChartViewHandler(_Canvas);
            _G = _Canvas.GetContext();
        }

        public void Dispose()
        {
            // Disposes the view handler before the canvas it is attached to.
            _Canvas.ChartViewHandler.Dispose();
            _Canvas.Dispose();
        }

        private GlobePoint At(int x, int y)
        {
            return _G.ToGlobe(new Point(x, y));
        }

        private T Push<T>(T handler) where T : InteractionHandler
        {
            // Wraps the handler in a view named T on MainPanel and returns it, so callers keep the
            // typed reference.
            _Canvas.ViewHandler.Push(new ViewDef("T", "MainPanel"), handler);
            return handler;
        }

        private static MouseEventArgs Left(int x, int y)
        {
            return new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
        }

        private static bool Click(InteractionHandler ih, int x, int y)
        {
            // sticky only satisfies the ref parameter of MouseDown; its value is not checked.
            bool sticky = false;
            ih.MouseDown(null, Left(x, y), ref sticky);
            // The result of MouseUp tells whether the handler acted on the click.
            return ih.MouseUp(null, Left(x, y));
        }

        private static bool Drag(InteractionHandler ih, int x0, int y0, int x1, int y1)
        {
            bool sticky = false;
            ih.MouseDown(null, Left(x0, y0), ref sticky);
            // The midpoint move gives the handler an intermediate drag step before the final one;
            // integer division rounds the midpoint down for these positive pixels.
            ih.MouseMove(null, Left((x0 + x1) / 2, (y0 + y1) / 2));
            ih.MouseMove(null, Left(x1, y1));
            return ih.MouseUp(null, Left(x1, y1));
        }

        /// <summary>
        /// A route from (100,150) to (300,150) on the screen, as a shape with its points on the "EditRoute" layer.
        /// </summary>
        private RouteShape EditedRoute()
        {
            RouteHandler routes = SharedModuleManager.RouteHandler;
            // GenerateName gives each call its own name, so repeated calls don't clash in the
            // shared RouteHandler.
            Guid id = routes.CreateRoute(routes.GenerateName("Test"));
            routes.FinishEditRoute(id, new Guid[2], new[] { At(100, 150), At(300, 150) }, new Guid[2], null);
            RouteShape shape = new RouteShape(routes.Route(id));
            Layer layer = _Canvas.GetLayer("EditRoute");
            layer.Add(shape);
            // The route shape and each of its two point shapes are added to the layer separately.
            layer.Add(shape[0]);
            layer.Add(shape[1]);
            return shape;
        }

        private UserObjectShape Waypoint(int x, int y)
        {
            UserObjectHandler waypoints = SharedModuleManager.UserObjectHandler;
            // A Guid in the name keeps every test waypoint distinct.
            UserObjectShape shape = new UserObjectShape(waypoints.UserObject(waypoints.Create(At(x, y), "Wpt" + Guid.NewGuid())));
            _Canvas.GetLayer("WayPoint").Add(shape);
            return shape;
        }

        private int[] Xs(RouteShape shape)
        {
            // Screen x of each route point, in point order.
            return Enumerable.Range(0, shape.Count).Select(i => _G.ToDev(((RoutePointShape)shape[i]).Position).X).ToArray();
        }

        private static void AssertNear(int[] expected, int[] actual)
        {
            Assert.Equal(expected.Length, actual.Length);
            for (int i = 0; i < expected.Length; i++)
            {
                // One pixel either way absorbs rounding in the screen-to-globe-to-screen round
                // trip.
                Assert.InRange(actual[i], expected[i] - 1, expected[i] + 1);
            }
        }

        /// <summary>
        /// The route has points at x 100 and 300 on y 150. Add appends the click at 200. AddAfter
        /// first clicks the first point, then inserts 200 and 250 after it. Split adds a point at x
        /// 150 on the leg. Merge beside the end point leaves only the first point. Default ignores
        /// the click.
        /// </summary>
        [Theory]
        [InlineData(PolylineEditMode.Add, new[] { 200, 100 }, new[] { 100, 300, 200 })]
        [InlineData(PolylineEditMode.AddAfter, new[] { 100, 150, 200, 100, 250, 100 }, new[] { 100, 200, 250, 300 })]
        [InlineData(PolylineEditMode.Split, new[] { 150, 190 }, new[] { 100, 150, 300 })]
        [InlineData(PolylineEditMode.Merge, new[] { 302, 148 }, new[] { 100 })]
        [InlineData(PolylineEditMode.Default, new[] { 200, 100 }, new[] { 100, 300 })]
        public void ClicksEditTheRouteAsTheModeSays(PolylineEditMode mode, int[] clicks, int[] expectedXs)
        {
            RouteShape shape = EditedRoute();
            RouteEditIH ih = Push(new RouteEditIH(shape, "EditRoute") { Mode = mode, SelectMultiple = false });
            for (int i = 0; i < clicks.Length; i += 2)
            {
                // Clicks are consumed in every mode except Default.
                Assert.Equal(mode != PolylineEditMode.Default, Click(ih, clicks[i], clicks[i + 1]));
            }
            AssertNear(expectedXs, Xs(shape));
            // The EditRoute layer must hold one point shape per route point after the edit.
            Assert.Equal(shape.Count, _Canvas.GetLayer("EditRoute").FindAll().OfType<RoutePointShape>().Count());
        }

        [Fact]
        public void EditDragsPointsAndSnapLinksThemToWaypoints()
        {
            RouteShape shape = EditedRoute();
            UserObjectShape waypoint = Waypoint(250, 60);
            RouteEditIH ih = Push(new RouteEditIH(shape, "EditRoute") { Mode = PolylineEditMode.Edit, Snap = true });

            // Dropping the end point at (253, 63), a few pixels from the waypoint at (250, 60),
            // snaps it onto the waypoint and links it.
            Drag(ih, 300, 150, 253, 63);
            RoutePointShape moved = (RoutePointShape)shape[1];
            Assert.True(moved.Position.ExactlyEquals(waypoint.Position));
            Assert.Equal(waypoint.ID, moved.WaypointID);

            ih.Snap = false;
            // With snapping off, the point lands exactly where it is dropped and loses its link.
            Drag(ih, 250, 60, 252, 64);
            Assert.Equal(new Point(252, 64), _G.ToDev(moved.Position));
            Assert.Equal(Guid.Empty, moved.WaypointID);

            // In Add mode with snapping, a click near the waypoint appends a third point on it,
            // linked.
            ih.Mode = PolylineEditMode.Add;
            ih.Snap = true;
            Click(ih, 248, 57);
            RoutePointShape added = (RoutePointShape)shape[2];
            Assert.True(added.Position.ExactlyEquals(waypoint.Position));
            Assert.Equal(waypoint.ID, added.WaypointID);
        }

        /// <summary>
        /// Records what the range-bearing handler reports; NaN marks a value that was never set.
        /// </summary>
        private class RangeBearingRecorder : IRangeBearingInfo
        {
            public double Range = double.NaN;
            public bool Cumulative;
            public double To = double.NaN;
            public double From = double.NaN;

            public void SetRange(Distance range, bool cumulative)
            {
                Range = range.InMeters;
                Cumulative = cumulative;
            }

            public Angle BearingTo { set { To = value.InDeg; } }
            public Angle BearingFrom { set { From = value.InDeg; } }
        }

        private RangeBearingRecorder RangeBearing(out RangeBearingIH ih, bool history)
        {
            RangeBearingRecorder info = new RangeBearingRecorder();
            // Hooks the recorder in as the canvas's range-bearing output before the handler is
            // pushed.
            _Canvas.SetRBInfo(info);
            ih = Push(new RangeBearingIH { ShowHistory = history, Enabled = true });
            return info;
        }

        /// <summary>
        /// Rhumb-line length in metres between two pixel positions, the measure the expected ranges
        /// use.
        /// </summary>
        private double Length(int x0, int y0, int x1, int y1)
        {
            return GlobeCalc.Instance(Curve.Rhumb).Length(At(x0, y0), At(x1, y1)).InMeters;
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void PointToPointReportsTheLastLegAndWithHistoryTheSumOfTheLegs(bool history)
        {
            RangeBearingIH ih;
            RangeBearingRecorder info = RangeBearing(out ih, history);

            // One click starts a leg and reports no range yet. Moving with no button down then
            // reports the leg to the cursor.
            Click(ih, 100, 100);
            Assert.True(double.IsNaN(info.Range));
            ih.MouseMove(null, new MouseEventArgs(MouseButtons.None, 0, 300, 100, 0));
            Assert.Equal(Length(100, 100, 300, 100), info.Range, 0);
            // The second click fixes a leg due east, so the bearing to is 90° and the bearing from
            // is 270°.
            Click(ih, 300, 100);
            Assert.Equal(90, info.To, 1);
            Assert.Equal(270, info.From, 1);

            // With history, a third click adds a southward leg and reports the cumulative sum.
            // Without it, the third click starts a new leg, so the range stays that of the first
            // leg until a fourth click ends the 50-pixel leg below.
            Click(ih, 300, 200);
            if (history)
            {
                Assert.Equal(Length(100, 100, 300, 100) + Length(300, 100, 300, 200), info.Range, 0);
                Assert.True(info.Cumulative);
                Assert.Equal(180, info.To, 1);
            }
            else
            {
                Assert.Equal(Length(100, 100, 300, 100), info.Range, 0);
                Click(ih, 300, 250);
                Assert.Equal(Length(300, 200, 300, 250), info.Range, 0);
                Assert.False(info.Cumulative);
            }
        }

        /// <summary>
        /// Exposes the protected zoom frame so the test can set its minimum and query it.
        /// </summary>
        private class FrameZoomIH : ZoomIH
        {
            public ZoomFrame Frame
            {
                get { return _Frame; }
            }
        }

        /// <summary>
        /// On the 400-pixel-wide canvas, a 200-pixel frame dragged rightwards zooms in by 200 / 400
        /// = 0.5, and dragged leftwards zooms out by 400 / 200 = 2. An 8-pixel drag is under the
        /// minimum of 10, so nothing changes.
        /// </summary>
        [Theory]
        [InlineData(100, 300, 10, true, 0.5)]
        [InlineData(300, 100, 10, true, 2.0)]
        [InlineData(100, 108, 10, false, 1.0)]
        public void ZoomFrameZoomsInRightwardsOutLeftwardsAndNotBelowItsMinimum(int x0, int x1, int minimum, bool zooms, double factor)
        {
            FrameZoomIH ih = Push(new FrameZoomIH());
            ZoomFrame frame = ih.Frame;
            frame.Minimum = minimum;
            GlobePoint frameCenter = At((x0 + x1) / 2, 150);

            Assert.Equal(zooms, Drag(ih, x0, 150, x1, 150));
            Assert.Equal(zooms, frame.Valid());
            Assert.Equal(x1 > x0, frame.ZoomingIn());
            Assert.Equal(50000 * factor, _Canvas.MapScale, 6);
            // A zoom recentres on the middle of the frame. The short drag's middle, (104, 150), is
            // off centre, so the centre check is false there.
            Assert.Equal(zooms, _Canvas.Center.Equals(frameCenter, 6));
            // The frame's rubber band is gone from the Interaction layer after the drag.
            Assert.Empty(_Canvas.GetLayer("Interaction").FindAll());
        }

        /// <summary>
        /// The route line at y 150 is hit 2 pixels off but not 10, and a spot 1 pixel from its end
        /// point is not a hit on the line. A route point is hit at an offset of (3, 2) but not 10
        /// pixels away. The waypoint at (50, 50) is hit at (6, -6) but not 10 pixels away. The
        /// cross marker is hit 7 pixels below but not 10.
        /// </summary>
        [Theory]
        [InlineData("route", 200, 152, true)]
        [InlineData("route", 200, 160, false)]
        [InlineData("route", 101, 150, false)]
        [InlineData("point", 103, 152, true)]
        [InlineData("point", 110, 150, false)]
        [InlineData("waypoint", 56, 44, true)]
        [InlineData("waypoint", 60, 50, false)]
        [InlineData("marker", 50, 57, true)]
        [InlineData("marker", 50, 60, false)]
        public void ShapesAreHitWithinAFewPixels(string shape, int x, int y, bool hit)
        {
            IShape s;
            switch (shape)
            {
                case "route":
                    s = EditedRoute();
                    break;
                case "point":
                    s = EditedRoute()[0];
                    break;
                case "waypoint":
                    s = Waypoint(50, 50);
                    break;
                default:
                    // A gray cross marker at (50, 50).
                    s = new PositionMarker(PositionMarker.Symbol.Cross, SharedUI.Pen.Gray, SharedUI.Font.GeneralPane, At(50, 50));
                    break;
            }
            Assert.Equal(hit, s.Contains(_G, At(x, y)));
        }
    }
}
