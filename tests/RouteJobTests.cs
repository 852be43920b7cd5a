/*
 * Drives the chart application through a ChartDriver to test route creation, editing, the route
 * contexts, the route library and the route details dialog. Each test checks view IDs, button
 * states, grid columns and canvas layers against the shared handlers reached through
 * SharedModuleManager. Small helpers turn pairs of pixel offsets from the chart centre into
 * clicks, read the current dialog as a scrolling grid, and fetch the single cached route. Each
 * test owns one driver in a using block, and several start from MakeRoute, which leaves a finished
 * route on the chart with no dialog open.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;
using Xunit;

namespace Torrimex.Obdatra.Tests
{
    public class RouteJobTests
    {
        /// <summary>
        /// Shortcuts to the shared handlers, read from SharedModuleManager on each use.
        /// </summary>
        private static RouteHandler Routes { get { return SharedModuleManager.RouteHandler; } }
        private static SelectionHandler Sel { get { return SharedModuleManager.SelectionHandler; } }
        private static VoyageHandler Voyage { get { return SharedModuleManager.VoyageHandler; } }

        /// <summary>Creates a route with points at these offsets from the centre, then leaves its details and context C.</summary>
        private static void MakeRoute(ChartDriver d, params int[] xy)
        {
            Create(d, xy);
            d.Press("btnFinish");
            d.Press("btnReturn");
            d.Press("btnReturn");
        }

        /// <summary>
        /// Opens the create-route tool from the waypoints/routes/tracks menu and places a point at
        /// each offset pair. The route stays in edit mode, so the caller can go on clicking or
        /// finish it.
        /// </summary>
        private static void Create(ChartDriver d, params int[] xy)
        {
            d.Press("btnWaypointsRoutesTracks");
            d.Press("btnCreateRoute");
            Clicks(d, xy);
        }

        private static void Clicks(ChartDriver d, params int[] xy)
        {
            // Offsets must come in (x, y) pairs: the loop steps by 2 and reads xy[i + 1].
            for (int i = 0; i < xy.Length; i += 2)
                d.Click(d.At(xy[i], xy[i + 1]));
        }

        private static NavScrollingGridDialog Grid(ChartDriver d)
        {
            // Pumps pending window messages first, so a dialog opened or refreshed by the last
            // action is in place before it is read. The cast throws if the current dialog is not a
            // grid.
            Application.DoEvents();
            return (NavScrollingGridDialog)d.Dialog;
        }

        private static string Column(ChartDriver d, int column)
        {
            // Each cell is followed by ';', so cells a, b and c give "a;b;c;", and an empty last
            // cell shows as ";;" at the end, as in the bearing column checks.
            return string.Concat(d.Column(column).Select(text => text + ";"));
        }

        private static Route Only()
        {
            // Assert.Single fails the test unless exactly one route is cached, and otherwise
            // returns its ID.
            return Routes.Route(Assert.Single(Routes.GetCachedRouteIDs(true)));
        }

        [Fact]
        public void Job11_CreateRoute_EditModesSnapLibrary_Finish()
        {
            using (ChartDriver d = new ChartDriver())
            {
                // The waypoint is created directly through the controller at (50, -50), the spot
                // the second route click lands on, and deselected before the create-route tool
                // opens.
                d.Controller.CreateWaypointAtCursor(d.At(50, -50));
                Sel.Deselect();
                Create(d);
                // V107 is the view shown while creating, and snapping starts on its first option.
                Assert.Equal("V107", d.ViewId);
                Assert.Equal(0, d.Button("btnSnapWaypoints").CurrentSelectedChildIndex);
                Clicks(d, -100, 0, 50, -50, 100, 0);
                // Adds a library waypoint at the start of the route; row 1 of the chooser grid is
                // picked and confirmed with OK.
                d.Choose("btnAddWaypointToBeginning", "Start");
                Grid(d).GridClickRow(1);
                d.Press("btnOK");
                // After the three clicks, one point is inserted, the point at (100, 0) is deleted
                // and the first clicked point is dragged 100 pixels, leaving four points.
                d.Press("btnEditRoute");
                d.Press("btnInsertPoints");
                d.Click(d.At(-25, 25));
                d.Press("btnDeletePoints");
                d.Click(d.At(100, 0));
                d.Press("btnMovePoints");
                d.Drag(d.ToScreen(d.At(-100, 0)), d.ToScreen(d.At(-100, 100)));
                d.Press("btnFinish");
                // Two Finish presses lead from the editing tools to the Route Details dialog.
                d.Press("btnFinish");
                Assert.Equal("Route Details", d.Dialog.DialogTitle);
                // The names column lists WP1 at both ends of the four points. The bearings column
                // has no value for the last point, which has no leg after it.
                Assert.Equal("WP1;w2;w3;WP1;", Column(d, 2));
                Assert.Equal("225°;045°;045°;;", Column(d, 6));
                // Finishing clears the edit layer, and the Route layer holds five shapes for the
                // four-point route.
                Assert.Empty(d.Canvas.GetLayer("EditRoute").FindAll());
                Assert.Equal(5, d.Canvas.GetLayer("Route").FindAll().Count);
            }
        }

        [Fact]
        public void Job12_EditRouteOnChart()
        {
            using (ChartDriver d = new ChartDriver())
            {
                MakeRoute(d, -100, 0, 0, 100, 100, 0);
                // (-50, 50) is the midpoint of the first leg, so the click selects the route
                // rather than a point.
                d.Click(d.At(-50, 50));
                d.Press("btnEditRoute");
                // V108 is the on-chart edit view. Add Points appends the click at (100, 100) as a
                // fourth point, named w4 after w1 to w3.
                Assert.Equal("V108", d.ViewId);
                d.Press("btnAddPoints");
                d.Click(d.At(100, 100));
                d.Press("btnFinish");
                Assert.Equal("Route Details", d.Dialog.DialogTitle);
                Assert.Equal("w1;w2;w3;w4;", Column(d, 2));
            }
        }

        [Fact]
        public void Job13_RouteContexts_FollowBrowseReverseDelete()
        {
            using (ChartDriver d = new ChartDriver())
            {
                // p1 is the middle point of the route made next, and leg is the midpoint of its
                // second leg.
                GlobePoint p1 = d.At(0, 100), leg = d.At(50, 50);
                MakeRoute(d, -100, 0, 0, 100, 100, 0);
                Route route = Only();
                d.Click(p1);
                Assert.Equal("V1B", d.ViewId);
                Assert.Equal("Follow|Route|From Here", d.Button("btnFollowRouteFromHere").Text);
                d.Press("btnFollowRouteFromHere");
                // Following from here makes the clicked point, index 1, the current target.
                Assert.Equal(route.Point(1).ID, Voyage.CurrentRoutePointID);
                // End and Home move the selection to the last and the first route point.
                d.Key(Keys.End);
                Assert.Equal(route.Point(2).ID, Sel.SelectedRoutePoint);
                d.Key(Keys.Home);
                Assert.Equal(route.Point(0).ID, Sel.SelectedRoutePoint);
                d.Press("btnRouteDetails");
                d.Press("btnReturn");
                Assert.Equal("V1B", d.ViewId);
                d.Press("btnWarningZone");
                // Dragging from the first point out to (-60, 0), 40 pixels away, sets a
                // warning-zone radius on the waypoint behind that point.
                d.Drag(d.ToScreen(route.Point(0).Position), d.ToScreen(d.At(-60, 0)));
                d.Press("btnSetWarningZone");
                Assert.True(SharedModuleManager.UserObjectHandler.UserObject(route.Point(0).WaypointID).WarningZonesRadius.InMeters > 0);
                // Removing the selected first point leaves two points and switches to the V1C
                // route context. leg still lies on the remaining leg from (0, 100) to (100, 0).
                d.Press("btnRemoveWaypoint");
                Assert.Equal("V1C", d.ViewId);
                Assert.Equal(2, route.Count);
                d.Click(leg);
                Assert.Equal("V1C", d.ViewId);
                Assert.Equal("Cancel|Follow|Route", d.Button("btnFollowRoute").Text);
                // While the route is followed the button reads Cancel Follow Route, so pressing it
                // clears the current route.
                d.Press("btnFollowRoute");
                Assert.Equal(Guid.Empty, Voyage.CurrentRouteID);
                d.Click(leg);
                // Recorded before reversing, because in a two-point route the old first point
                // becomes index 1.
                GlobePoint first = route.Point(0).Position;
                d.Press("btnReverseRoute");
                Assert.True(Only().Point(1).Position.ExactlyEquals(first));
                // Deletion asks for confirmation: answering no keeps the route, and answering yes
                // removes it and its shapes.
                d.Press("btnDeleteRoute");
                d.Answer(false);
                Assert.Single(Routes.GetCachedRouteIDs(true));
                d.Press("btnDeleteRoute");
                d.Answer(true);
                Assert.Empty(d.Canvas.GetLayer("Route").FindAll());
            }
        }

        [Fact]
        public void Job14_RouteLibrary()
        {
            using (ChartDriver d = new ChartDriver())
            {
                // Route1 gets three points and Route2 two, and row 1 of the library is Route1.
                MakeRoute(d, -100, 0, 0, 100, 100, 0);
                MakeRoute(d, -100, -100, 0, -150);
                d.Press("btnRouteLibrary");
                Assert.Equal("2.02 nm", Grid(d).GridGetCellText(1, 3));
                // The copy button stays disabled until a row is picked.
                Assert.Equal(ButtonState.Disabled, d.Button("btnCopyRoute").State);
                Grid(d).GridClickRow(1);
                Assert.Equal(ButtonState.Normal, d.Button("btnCopyRoute").State);
                d.Press("btnCopyRoute");
                // The copy is named with " Copy" appended and listed straight after its source.
                // Row 2 is then the copy, whose display flag is set to No before it is deleted.
                Assert.Equal("Route1;Route1 Copy;Route2;", Column(d, 1));
                d.Choose("btnDisplayRoute", "No");
                Assert.Equal("No", Grid(d).GridGetCellText(2, 0));
                d.Press("btnDeleteRoute");
                d.Answer(true);
                Assert.Equal("Route1;Route2;", Column(d, 1));
                Grid(d).GridClickRow(2);
                // Follow Now on Route2 closes the library and makes Route2 the current route.
                d.Press("btnFollowNow");
                Assert.Null(d.Dialog);
                Assert.Equal("Route2", Routes.Route(Voyage.CurrentRouteID).Name);
            }
        }

        [Fact]
        public void Job15_RouteDetails()
        {
            using (ChartDriver d = new ChartDriver())
            {
                // Route1 gets two points and Route2 three. WP1, created afterwards, is picked
                // later from row 1 of the waypoint chooser.
                MakeRoute(d, -100, -100, 0, -150);
                MakeRoute(d, -100, 0, 0, 100, 100, 0);
                d.Controller.CreateWaypointAtCursor(d.At(-200, 200));
                Sel.Deselect();
                d.Press("btnRouteLibrary");
                Grid(d).GridClickRow(2);
                d.Press("btnRouteDetails");
                Route route = Routes.Route(Sel.SelectedRoute);
                // Typing a name already used by Route1 brings up a Rename question. After it is
                // answered, the name Bay is accepted and shows on the route object at once.
                d.Type(0, "Route1");
                Assert.Equal("Rename", d.Dialog.DialogTitle);
                d.Answer(true);
                d.Type(0, "Bay");
                Assert.Equal("Bay", route.Name);
                // Move Up is disabled while the first row is selected.
                Assert.Equal(ButtonState.Disabled, d.Button("btnMoveUp").State);
                Grid(d).GridClickRow(2);
                // Moving row 2 up puts (0, 100) before (-100, 0). That first leg runs 100 pixels
                // left and 100 pixels up the screen, north-west, so its bearing is 315°.
                d.Press("btnMoveUp");
                Assert.Equal("315°;", Column(d, 6).Substring(0, 5));
                // Removing a point leaves two rows. Adding WP1 from row 1 of the chooser brings
                // the route back to three points, with WP1 first.
                d.Press("btnRemoveWaypoint");
                Assert.Equal(2, Grid(d).RowCount);
                Grid(d).GridClickRow(1);
                d.Press("btnAddWaypoint");
                Grid(d).GridClickRow(1);
                d.Press("btnOK");
                Assert.Equal("WP1;w2;w3;", Column(d, 2));
                d.Press("btnWaypointDetails");
                d.Press("btnReturn");
                // Follow Now from the details makes the renamed route current.
                d.Press("btnFollowNow");
                Assert.Equal(route.ID, Voyage.CurrentRouteID);
            }
        }

        [Fact]
        public void FinishingAOnePointRoute_ShowsWaypointDetails()
        {
            using (ChartDriver d = new ChartDriver())
            {
                // A route with one point is not kept: finishing it shows Waypoint Details, and no
                // route is cached.
                Create(d, -100, 0);
                d.Press("btnFinish");
                Assert.Equal("Waypoint Details", d.Dialog.DialogTitle);
                Assert.Empty(Routes.GetCachedRouteIDs(false));
            }
        }

        [Fact]
        public void RouteDeletedElsewhere_ClosesItsDetailsWithAMessage()
        {
            using (ChartDriver d = new ChartDriver())
            {
                MakeRoute(d, -100, 0, 0, 100);
                d.Click(d.At(-50, 50));
                d.Press("btnRouteDetails");
                // The deletion goes through the handler, not the UI. DoEvents lets the resulting
                // UI update run before the dialog is checked.
                Routes.DeleteRoute(Only().ID, true);
                Application.DoEvents();
                // The details dialog is replaced by a message under the same title, and answering
                // the message closes everything.
                Assert.IsType<NavMessageDialog>(d.Dialog);
                Assert.Equal("Route Details", d.Dialog.DialogTitle);
                d.Answer(true);
                Assert.Null(d.Dialog);

                // In the second case, Waypoint Details is open on top of Route Details when the
                // route is deleted, and the message still carries the Route Details title.
                MakeRoute(d, -100, 0, 0, 100);
                d.Click(d.At(-50, 50));
                d.Press("btnRouteDetails");
                Grid(d).GridClickRow(1);
                d.Press("btnWaypointDetails");
                Routes.DeleteRoute(Only().ID, true);
                Application.DoEvents();
                Assert.Equal("Route Details", d.Dialog.DialogTitle);
                d.Answer(true);
                Assert.Null(d.Dialog);
            }
        }
    }
}
