/*
 * Unit tests of the chart engine: screen-to-globe projection, hit searches in layers and canvases,
 * the view stack and its interaction handlers, sticky and cascading mouse handling, the dispatch
 * of shared chart settings, and route shapes. The nested helpers stand in for real input and
 * shapes: Chart feeds synthetic mouse events to a real chart canvas, Spot decides hits by a flag
 * and counts removals, and Recorder logs what each handler receives. Several tests go through the
 * global SharedModuleManager handlers and the event mediator, so they attach and detach in a fixed
 * order and undo their changes in finally blocks or Dispose; test parallelization is turned off
 * for the assembly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Torrimex.Obdatra.Applications.AbstractChart;
using Torrimex.Obdatra.Applications.Chart.CMap;
using Torrimex.Obdatra.EventMediator;
using Torrimex.Obdatra.EventMediatorInterface;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.SharedUI;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.UICanvas.InteractionHandlers;
using Xunit;
using Orientation = Torrimex.Obdatra.SharedLocalModules.Orientation;

namespace Torrimex.Obdatra.Tests
{
    public class CanvasTests
    {
        /// <summary>
        /// A chart canvas on the shared chart implementation with a fixed 400 by 300 size; Down,
        /// Move and Up call the protected mouse handlers directly, so tests drive input without a
        /// shown window.
        /// </summary>
        private class Chart : CMapCanvas
        {
            public Chart(string name) : base(name, SharedModuleManager.ChartHandler.Implementation)
            {
                Size = new Size(400, 300);
                Viewport.Browsing = true;
            }

            public void Down(int x, int y) { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0)); }
            public void Move(int x, int y) { OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, x, y, 0)); }
            public void Up(int x, int y) { OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0)); }
        }

        /// <summary>
        /// Contains ignores the position and returns Hit, so a test decides which shapes are hit;
        /// Removed counts OnRemove calls, which lets a test check that each removed shape is told
        /// exactly once.
        /// </summary>
        private class Spot : IShape
        {
            public GlobePoint At;
            public bool Hit;
            public int Removed;

            public bool Contains(IGlobeContext g, GlobePoint pos) { return Hit; }
            public void Draw(IGlobeContext g) { }
            public string Label { get; set; }
            public void Move(GlobePoint pos) { At = pos; }
            public void OnRemove() { Removed++; }
        }

        /// <summary>
        /// A separate type for the searches and removals that work by type.
        /// </summary>
        private class OtherSpot : Spot
        {
        }

        /// <summary>
        /// Logs each event it receives. Use is returned as "event used", Sticky is written to the
        /// ref flag of MouseDown, and Resets counts Reset calls. MouseMove logs the button so the
        /// sticky test can see which button the canvas reports.
        /// </summary>
        private class Recorder : InteractionHandler
        {
            public readonly List<string> Events = new List<string>();
            public bool Use = true;
            public bool Sticky;
            public int Resets;

            public override bool MouseDown(object sender, MouseEventArgs ev, ref bool sticky)
            {
                Events.Add("down");
                sticky = Sticky;
                return Use;
            }

            public override bool MouseMove(object sender, MouseEventArgs ev)
            {
                Events.Add("move " + ev.Button);
                return Use;
            }

            public override bool MouseUp(object sender, MouseEventArgs ev)
            {
                Events.Add("up");
                return Use;
            }

            public override void Reset() { Resets++; }
        }

        /// <summary>
        /// A second handler type, so Get(type) lookups can tell the two apart.
        /// </summary>
        private class OtherRecorder : Recorder
        {
        }

        private static GlobePoint P(double lat, double lon)
        {
            return new GlobePoint(Angle.Deg(lat), Angle.Deg(lon));
        }

        /// <summary>
        /// The cases cover both hemispheres, a centre next to the antimeridian, scales from 1500 to
        /// 1000000 and an azimuth past 180.
        /// </summary>
        [Theory]
        [InlineData(52.0, 4.0, 50000, 0)]
        [InlineData(-33.9, 151.2, 5000, 45)]
        [InlineData(60.0, 179.9, 1000000, 200)]
        [InlineData(0.0, -0.5, 1500, 315)]
        public void ProjectionRoundTripsAndShowsAzimuthUp(double lat, double lon, double scale, double azimuth)
        {
            using (Canvas canvas = new Canvas { Size = new Size(400, 300) })
            {
                canvas.Center = P(lat, lon);
                canvas.MapScale = scale;
                canvas.Azimuth = Angle.Deg(azimuth);
                IGlobeContext g = canvas.GetContext();
                // Corners and inner pixels must map to the globe and back to the same pixel; the
                // canvas centre must land on (200, 150), half of 400 by 300.
                foreach (Point p in new[] { new Point(0, 0), new Point(399, 17), new Point(123, 299), new Point(200, 150) })
                {
                    Assert.Equal(p, g.ToDev(g.ToGlobe(p)));
                }
                Assert.Equal(new Point(200, 150), g.ToDev(canvas.Center));

                IGlobeCalc calc = GlobeCalc.Instance(Curve.Geodesic);
                // A point 100 pixels straight above the centre. Its course from the centre, minus
                // the azimuth, must be near zero, so screen up points along the azimuth.
                GlobePoint up = g.ToGlobe(new Point(200, 50));
                Angle course = calc.Course(canvas.Center, up) - Angle.Deg(azimuth);
                // The difference is put in the -180 to 180 range first, so that a result just
                // below 360 still counts as near zero.
                course.To180();
                Assert.InRange(course.InDeg, -0.5, 0.5);
                double metres = calc.Length(canvas.Center, up).InMeters;
                // 100 pixels at 96 per inch and 0.0254 m per inch is 0.02646 m on screen; at scale
                // 50000 that is about 1323 m on the ground, and the geodesic length must be within
                // 1 percent of it.
                Assert.InRange(metres / (100 * scale * 0.0254 / 96), 0.99, 1.01);
            }
        }

        [Fact]
        public void LayerFindsTopmostFindableShapeAndRemovesByType()
        {
            Layer layer = new Layer("L");
            // They are added as low, other, top, so top is the last added and expected to be found
            // first.
            Spot low = new Spot { Hit = true }, top = new Spot { Hit = true }, other = new OtherSpot { Hit = true };
            layer.Add(low);
            layer.Add(other);
            layer.Add(top);
            IGlobeContext g = new Canvas().GetContext();

            Assert.Same(top, layer.FindFirst(g, GlobePoint.Zero));
            // With Findable off a position search finds nothing, but the type search on the next
            // line still finds the OtherSpot.
            layer.Findable = false;
            Assert.Null(layer.FindFirst(g, GlobePoint.Zero));
            Assert.Same(other, layer.FindFirst(new Layer.TypeSearch(typeof(OtherSpot))));

            // Removing by Spot also removes the OtherSpot, and each of the three shapes gets
            // exactly one OnRemove.
            layer.Remove(typeof(Spot));
            Assert.Empty(layer.FindAll());
            Assert.Equal(new[] { 1, 1, 1 }, new[] { low.Removed, top.Removed, other.Removed });
        }

        [Fact]
        public void CanvasFindsInUpperLayersFirstAndSkipsUnfindableOnes()
        {
            using (Canvas canvas = new Canvas())
            {
                Layer below = new Layer("Below"), above = new Layer("Above");
                canvas.Add(below);
                canvas.Add(above);
                Spot a = new Spot { Hit = true }, b = new Spot { Hit = true };
                below.Add(a);
                above.Add(b);

                // The layer added later is the upper one, so b wins over a, which is hit too; once
                // that layer is disabled, a is found instead.
                Assert.Same(b, canvas.FindNearest(GlobePoint.Zero));
                above.Enabled = false;
                Assert.Same(a, canvas.FindNearest(GlobePoint.Zero));
                Layer found;
                // The search for a given shape still finds b in the disabled layer and reports
                // that layer through the out parameter.
                Assert.Same(b, canvas.FindFirst(new CanvasDiagnostics.SearchShape(b), out found));
                Assert.Same(above, found);
                Assert.Null(canvas.GetLayer("None"));
            }
        }

        [Fact]
        public void ViewStackUsesTheHandlerOfTheTopmostViewThatHasOne()
        {
            using (Chart chart = new Chart("CanvasTests.Stack"))
            {
                ChartViewHandler vh = new ChartViewHandler(chart);
                Recorder main = new Recorder(), edit = new Recorder();
                vh.Push(new ViewDef("V101", "MainPanel"), main);
                // The context menu view has no handler of its own, so the current handler stays
                // that of the view below it.
                vh.Push(new ViewDef("V1D", "ContextMenuDPanel"), null);

                Assert.Same(main, vh.CurrentInteractionHandler);
                // Pushing a view with a handler gives that handler the chart as its Canvas.
                Assert.Same(chart, main.Canvas);
                chart.Down(5, 5);
                chart.Up(5, 5);
                Assert.Equal(new[] { "down", "up" }, main.Events);

                vh.Push(new ViewDef("V107", "CreateRoutePanel"), edit);
                Assert.Same(edit, chart.ViewHandler.CurrentInteractionHandler);
                // Pushing a view with a new handler resets the one it replaces exactly once.
                Assert.Equal(1, main.Resets);
                Assert.Equal(3, vh.Depth);
                // Find counts views from the bottom of the stack, so V1D is at 1; an id not on the
                // stack gives -1.
                Assert.Equal(1, vh.Find("V1D"));
                Assert.Equal(-1, vh.Find("V108"));

                // Popping resets the handler that leaves; the view on top is V1D again, and its
                // handler is again the one of MainPanel below it.
                vh.Pop();
                Assert.Equal(1, edit.Resets);
                Assert.Equal("V1D", vh.CurrentView.Name);
                Assert.Same(main, vh.CurrentInteractionHandler);
                vh.Dispose();
            }
        }

        [Fact]
        public void StickyMouseDownHoldsTheButtonUntilTheNextClick()
        {
            using (Chart chart = new Chart("CanvasTests.Sticky"))
            {
                ChartViewHandler vh = new ChartViewHandler(chart);
                Recorder ih = new Recorder { Sticky = true };
                vh.Push(new ViewDef("V112", "WarningZonePanel"), ih);

                // The first release is not passed on, and moves with no button report Left until
                // the next click. That click's press is not passed on, but its release is, and
                // after it moves report None again.
                chart.Down(1, 1);
                chart.Up(1, 1);
                chart.Move(2, 2);
                chart.Down(3, 3);
                chart.Up(3, 3);
                chart.Move(4, 4);
                Assert.Equal(new[] { "down", "move Left", "up", "move None" }, ih.Events);
                vh.Dispose();
            }
        }

        [Fact]
        public void CascadeGivesEachEventToTheFirstHandlerThatUsesIt()
        {
            Recorder first = new Recorder { Use = false }, second = new OtherRecorder();
            CascadingIH cascade = new CascadingIH(new InteractionHandler[] { first, second });
            bool sticky = false;

            // The first handler does not use the press, so it goes on to the second, which uses
            // it; the cascade then returns true.
            Assert.True(cascade.MouseDown(null, null, ref sticky));
            Assert.Equal(new[] { "down" }, first.Events);
            Assert.Equal(new[] { "down" }, second.Events);
            first.Use = true;
            // Now the first handler uses the release, so the second one never sees it.
            cascade.MouseUp(null, null);
            Assert.Equal(new[] { "down" }, second.Events);
            // Get on a member of the cascade finds a sibling by type; a type that no member has
            // gives null.
            Assert.Same(second, first.Get(typeof(OtherRecorder)));
            Assert.Null(cascade.Get(typeof(PanIH)));

            Recorder pan = new Recorder { Use = false }, editor = new OtherRecorder();
            // With the second argument true, the handler that used the press keeps getting the
            // events until the release. pan refuses the press and then uses everything, but the
            // release still goes only to editor.
            CascadingIH capturing = new CascadingIH(new InteractionHandler[] { pan, editor }, true);
            capturing.MouseDown(null, null, ref sticky);
            pan.Use = true;
            capturing.MouseUp(null, null);
            Assert.Equal(new[] { "down", "up" }, editor.Events);
            Assert.Equal(new[] { "down" }, pan.Events);
        }

        /// <summary>
        /// Methods marked with EventHandler receive the fields of the named event's arguments as
        /// parameters; both record what they hear as text, to be checked in order.
        /// </summary>
        public class SettingsListener
        {
            public readonly List<string> Heard = new List<string>();

            [EventHandler(typeof(ChartSettingChangedEventArgs))]
            public void Changed(string group, string name, object value) { Heard.Add(group + " " + name + " " + value); }

            [EventHandler(typeof(LocalChartSettingChangedEventArgs))]
            public void LocalChanged(string name, object value) { Heard.Add("local " + name + " " + value); }
        }

        [Fact]
        public void SettingChangeReachesTheCanvasesOfItsIdOnlyAndIsPublished()
        {
            ChartHandler handler = SharedModuleManager.ChartHandler;
            SettingsListener listener = new SettingsListener();
            EventMediatorFacade.Subscribe(listener, false);
            using (Chart a = new Chart("CanvasTests.A"))
            using (Chart b = new Chart("CanvasTests.B"))
            using (Chart c = new Chart("CanvasTests.C"))
            {
                // a and b share the setting id Ch.Shared1, and c has its own id, so a change to
                // Ch.Shared1 must not reach c.
                handler.Attach(a, "Ch.Shared1");
                handler.Attach(b, "Ch.Shared1");
                handler.Attach(c, "Ch.Shared2");
                try
                {
                    handler.Dispatcher("Ch.Shared1").ShowTrack = false;
                    Assert.False(a.GetLayer("Track").Visible);
                    Assert.False(b.GetLayer("Track").Visible);
                    Assert.True(c.GetLayer("Track").Visible);
                    // Canvases on one id hold the same settings object, not a copy of it.
                    Assert.Same(handler.Settings("Ch.Shared1"), b.Settings);

                    // While its dispatcher is disabled, a change is neither applied (the Track
                    // layer of a stays hidden) nor published. The only True heard comes from the
                    // change made after it is enabled again.
                    handler.Dispatcher("Ch.Shared1").Enabled = false;
                    handler.Dispatcher("Ch.Shared1").ShowTrack = true;
                    Assert.False(a.GetLayer("Track").Visible);
                    handler.Dispatcher("Ch.Shared1").Enabled = true;
                    handler.Dispatcher("Ch.Shared1").ShowTrack = true;
                    // A change on the unshared dispatcher is published as a local setting event,
                    // without a group.
                    handler.Dispatcher(ChartHandler.Unshared).Orientation = Orientation.NorthUp;

                    // Other tests and settings may publish too, so only this group and the
                    // orientation change are compared.
                    Assert.Equal(new[] { "Ch.Shared1 ShowTrack False", "Ch.Shared1 ShowTrack True", "local Orientation NorthUp" },
                        listener.Heard.Where(h => h.StartsWith("Ch.Shared1") || h.StartsWith("local Orientation")));
                    // A view id is not a setting id, so it has no settings.
                    Assert.Null(handler.Settings("V101"));
                }
                finally
                {
                    EventMediatorFacade.Unsubscribe(listener);
                    handler.Detach(a);
                    handler.Detach(b);
                    handler.Detach(c);
                }
            }
        }

        [Fact]
        public void RouteShapesFollowTheRouteHandler()
        {
            RouteHandler routes = SharedModuleManager.RouteHandler;
            using (Chart chart = new Chart("CanvasTests.Routes"))
            {
                ChartViewHandler vh = new ChartViewHandler(chart);
                Layer layer = chart.GetLayer("Route");
                Guid id = routes.CreateRoute("CanvasTests route");
                // Ends the edit with two points; the two id arrays have one empty Guid per point.
                routes.FinishEditRoute(id, new Guid[2], new[] { P(1, 1), P(1.01, 1.01) }, new Guid[2], null);

                routes.Show(id, ChartHandler.Unshared);
                // Showing the route on the unshared id draws one route shape and one point shape
                // for each of its two points.
                Assert.Equal(1, layer.FindAll().OfType<RouteShape>().Count(s => s.ID == id));
                Assert.Equal(2, layer.FindAll().OfType<RoutePointShape>().Count(s => s.RouteShape.ID == id));
                Assert.True(vh.IsRouteOnChart(id));

                // Inserting a point adds a third point shape, and the route shape is updated in
                // place rather than added again.
                routes.InsertRoutePoint(id, -1, P(1.02, 1.0), Guid.Empty);
                Assert.Equal(3, layer.FindAll().OfType<RoutePointShape>().Count(s => s.RouteShape.ID == id));
                Assert.Single(layer.FindAll().OfType<RouteShape>().Where(s => s.ID == id));

                routes.Hide(id, ChartHandler.Unshared);
                Assert.False(vh.IsRouteOnChart(id));
                routes.Show(id, ChartHandler.Unshared);
                // After the route is shown again, deleting it removes its point shapes from the
                // layer and it no longer counts as on the chart.
                routes.DeleteRoute(id, false);
                Assert.DoesNotContain(layer.FindAll().OfType<RoutePointShape>(), s => s.RouteShape.ID == id);
                Assert.False(vh.IsRouteOnChart(id));
                vh.Dispose();
            }
        }
    }
}
