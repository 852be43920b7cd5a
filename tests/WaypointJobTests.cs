/*
 * Drives the chart UI through ChartDriver to exercise waypoint jobs: editing details, context
 * actions on a clicked waypoint, warning zones and the waypoint library grid. Each test owns a
 * ChartDriver in a using block and builds waypoints and routes directly through the shared
 * UserObjectHandler and RouteHandler. It then presses named buttons and asserts on the view id,
 * the open dialog and the model state. Message reads the text of the current NavMessageDialog
 * after pumping the message loop. Route builds a two-point route that starts at a given waypoint,
 * so tests can see how routes affect deletion, display and following.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.SharedUI;
using Xunit;

namespace Torrimex.Obdatra.Tests
{
    public class WaypointJobTests
    {
        /// <summary>
        /// Both properties read SharedModuleManager on every access instead of caching the handler.
        /// </summary>
        private static UserObjectHandler Waypoints { get { return SharedModuleManager.UserObjectHandler; } }
        private static RouteHandler Routes { get { return SharedModuleManager.RouteHandler; } }

        private static string Message(ChartDriver d)
        {
            // Pumps pending window messages first, so a message dialog opened by the previous
            // action is shown before its text is read; Assert.IsType fails the test if the current
            // dialog is not a NavMessageDialog.
            Application.DoEvents();
            // Joins the Text of every control that ChartDriver.All yields for the dialog, so a
            // test can search for a phrase without knowing which label holds it.
            return string.Join(" ", ChartDriver.All(Assert.IsType<NavMessageDialog>(d.Dialog)).Select(c => c.Text));
        }

        private static Guid Route(ChartDriver d, Guid waypoint)
        {
            Guid route = Routes.CreateRoute("R1");
            // The first point sits on the waypoint's position and is linked to its id; the second
            // is a free point at At(-250, -100) with Guid.Empty as its waypoint id.
            Routes.FinishEditRoute(route, new Guid[2],
                new[] { Waypoints.UserObject(waypoint).Position, d.At(-250, -100) }, new[] { waypoint, Guid.Empty }, null);
            return route;
        }

        [Fact]
        public void Job8WaypointDetails()
        {
            using (ChartDriver d = new ChartDriver())
            {
                Guid harbour = Waypoints.Create(d.At(-100, 0), "Harbour");
                Guid route = Route(d, harbour);
                // Hiding R1 here lets the later Show Routes press be checked by its Display
                // turning true again.
                Routes.Hide(route, null);
                d.Click(d.At(100, 50));
                d.Press("btnCreateWaypointHere");
                Application.DoEvents();
                NavWaypointDetailsDialog details = Assert.IsType<NavWaypointDetailsDialog>(d.Dialog);
                // A waypoint created on an empty spot gets a generated name, here WP1.
                Assert.Equal("WP1", details.TextBox1Content);
                UserObject uo = ChartDriver.Waypoint("WP1");

                // The typed name matches Harbour apart from case and raises a duplicate warning;
                // after the answer the name is still WP1.
                d.Type(0, "harbour");
                Assert.Contains("A waypoint named harbour already exists", Message(d));
                d.Answer(true);
                Assert.Equal("WP1", uo.Name);
                d.Type(0, "Rock");
                d.Type(1, "shallow");
                // Coordinates are read as degrees and minutes: 50 30 N gives 50 + 30/60 = 50.5,
                // and 4 15 W gives -(4 + 15/60) = -4.25, as the assertion below checks.
                d.Type(2, "50 30 N");
                d.Type(3, "4 15 W");
                Application.DoEvents();
                Assert.Equal(new object[] { "Rock", "shallow", 50.5, -4.25 }, new object[] { uo.Name, uo.Notes, uo.Position.LatDeg, uo.Position.LonDeg });
                ChartDriver.All(details).OfType<ComboBox>().First().SelectedItem = "Fish";
                ComboBox colours = ChartDriver.All(details).OfType<ComboBox>().Last();
                // The colour combo lists ids 1 to ColorCount - 1, so with a ColorCount of 8 it
                // would hold 1 through 7, and id 0 is not offered.
                Assert.Equal(Enumerable.Range(1, UserObjectResources.ColorCount - 1), colours.Items.Cast<int>());
                colours.SelectedItem = 3;
                Assert.Equal("Fish", uo.ImageID);
                Assert.Equal(3, uo.ColorID);

                // Toggling the name button clears ShowName and selects its second child, while the
                // depth/temperature button stays disabled for this waypoint, unlike the vessel
                // waypoint in the next test.
                d.Press("btnDisplayNameOnChart");
                Application.DoEvents();
                Assert.False(uo.OneOf(UserObjectFlags.ShowName));
                Assert.Equal(1, d.Button("btnDisplayNameOnChart").CurrentSelectedChildIndex);
                Assert.Equal(ButtonState.Disabled, d.Button("btnDisplayDepthTempOnChart").State);
                // The first press hides the waypoint and the second shows it again, so Find on
                // Chart starts from a displayed waypoint.
                d.Press("btnDisplayWaypoint");
                Assert.False(uo.Display);
                d.Press("btnDisplayWaypoint");
                // Find on Chart centres the canvas on the waypoint's latitude, returns to view
                // V101 and closes the dialog.
                d.Press("btnFindOnChart");
                Assert.Equal(50.5, d.Canvas.Center.LatDeg, 6);
                Assert.Equal("V101", d.ViewId);
                Assert.Null(d.Dialog);

                // Row 1 is the first row by name, Harbour, which R1 uses, so Show Routes from its
                // details makes R1 displayed again.
                d.Press("btnWaypointsRoutesTracks");
                d.Press("btnWaypointLibrary");
                ((NavScrollingGridDialog)d.Dialog).GridClickRow(1);
                d.Press("btnWaypointDetails");
                d.Press("btnShowRoutes");
                Assert.True(Routes.Route(route).Display);
            }
        }

        [Fact]
        public void Job8WaypointAtTheVesselKeepsItsDepthAndTemperature()
        {
            using (ChartDriver d = new ChartDriver())
            {
                // Replays a depth sentence, a water temperature sentence and an RMC fix at the
                // canvas centre, which gives the vessel depth, temperature and position readings.
                ChartDriver.Replay("$SDDPT,12.3,0.5,100*7F", "$YXMTW,14.6,C*11", NMEAReader.RMC(DateTime.UtcNow, d.Canvas.Center));
                // F9 with a yes answer drops a waypoint at the vessel, named MOB as the last
                // assertion shows.
                d.Key(Keys.F9);
                d.Answer(true);
                // A waypoint made by Create at an arbitrary spot has unknown depth, unlike the one
                // dropped at the vessel.
                Assert.True(Waypoints.UserObject(Waypoints.Create(d.At(100, 50), "Rock")).Depth.IsUnknown());
                d.Press("btnWaypointsRoutesTracks");
                d.Press("btnWaypointLibrary");
                ((NavScrollingGridDialog)d.Dialog).GridClickRow(1);
                // Row 1 is MOB, which sorts before Rock, so the details show the readings taken
                // when it was dropped.
                d.Press("btnWaypointDetails");
                string text = string.Empty;
                foreach (Control c in ChartDriver.All(d.Dialog))
                {
                    // Each control's text ends with a newline, so Contains can require a label to
                    // end right after the value.
                    text += c.Text + "\n";
                }
                // 12.8 m is the DPT depth 12.3 plus its 0.5 offset, and the 14.6 °C water
                // temperature is expected to show as 15 °C.
                Assert.Contains("12.8 m\n", text);
                Assert.Contains("15 °C", text);
                Assert.Equal(ButtonState.Normal, d.Button("btnDisplayDepthTempOnChart").State);
                // With readings present the button is enabled, and pressing it sets the depth and
                // temperature flags checked through OneOf.
                d.Press("btnDisplayDepthTempOnChart");
                Assert.True(ChartDriver.Waypoint("MOB").OneOf(UserObjectFlags.ShowDepth | UserObjectFlags.ShowTemperature));
            }
        }

        [Fact]
        public void Job9ContextA()
        {
            using (ChartDriver d = new ChartDriver())
            {
                GlobePoint at = d.At(100, 50);
                Guid rock = Waypoints.Create(at, "Rock");
                // The followed route leads to Far and not to Rock, so going to Rock must first ask
                // about leaving R1.
                Guid r1 = Route(d, Waypoints.Create(d.At(-150, -100), "Far"));
                SharedModuleManager.VoyageHandler.FollowRoute(r1, Guid.Empty);
                d.Click(at);
                Assert.Equal("V1A", d.ViewId);
                d.Press("btnGoToWaypoint");
                Assert.Contains("You are following R1.\nFollow Rock instead?", Message(d));
                // Declining keeps R1 as the current route; accepting replaces it with a temporary
                // route, and the voyage is aborted before the next step.
                d.Answer(false);
                Assert.Equal(r1, SharedModuleManager.VoyageHandler.CurrentRouteID);
                d.Press("btnGoToWaypoint");
                d.Answer(true);
                Assert.True(Routes.Route(SharedModuleManager.VoyageHandler.CurrentRouteID).IsTemporary);
                SharedModuleManager.VoyageHandler.AbortVoyage();

                d.Click(at);
                d.Press("btnMoveWaypoint");
                Assert.Equal("V123", d.ViewId);
                d.Drag(d.ToScreen(at), d.ToScreen(d.Canvas.Center));
                // Positions are compared after conversion to screen points rather than as latitude
                // and longitude values.
                Assert.Equal(d.ToScreen(d.Canvas.Center), d.ToScreen(Waypoints.UserObject(rock).Position));

                d.Click(d.Canvas.Center);
                d.Press("btnHideWaypoint");
                Assert.False(Waypoints.UserObject(rock).Display);
                // Hiding also removes the waypoint's shape from the WayPoint layer; Show puts it
                // back so the delete step can click it.
                Assert.DoesNotContain(d.Canvas.GetLayer("WayPoint").FindAll().Cast<UserObjectShape>(), s => s.ID == rock);
                Waypoints.Show(rock, null);

                d.Click(d.Canvas.Center);
                d.Press("btnDeleteWaypoint");
                // The prompt names the waypoint and its route use; declining keeps it, and the
                // second press with a yes answer removes it and returns to V101.
                Assert.Contains("Delete waypoint Rock?\nIt is not used by any route.", Message(d));
                d.Answer(false);
                Assert.NotNull(Waypoints.UserObject(rock));
                d.Press("btnDeleteWaypoint");
                d.Answer(true);
                Assert.Null(Waypoints.UserObject(rock));
                Assert.Equal("V101", d.ViewId);
            }
        }

        [Fact]
        public void Job10WarningZone()
        {
            using (ChartDriver d = new ChartDriver())
            {
                Guid id = Waypoints.Create(d.Canvas.Center, "Rock");
                // Reads the label again on each call, so each result reflects the latest drag.
                Func<string> radius = () => d.Pane.ApplicationMenu.GetControl("WarningZonePanel", "lblRadius").Text;
                d.Click(d.Canvas.Center);
                d.Press("btnWarningZone");
                Assert.Equal("V112", d.ViewId);
                Assert.Equal("Radius:0 m", radius());
                // Before any drag the radius shows 0 m; dragging to At(60, 0) sets 0.43 nm, about
                // 796 m at 1852 m per nautical mile.
                d.Drag(d.ToScreen(d.Canvas.Center), d.ToScreen(d.At(60, 0)));
                Assert.Equal("Radius:0.43 nm", radius());
                d.Press("btnSetWarningZone");
                Assert.Equal("V1A", d.ViewId);
                // The stored radius is in meters, so dividing by 1852 gives nautical miles to
                // compare to two decimals; setting the zone also leaves the Interaction layer
                // empty.
                Assert.Equal(0.43, Waypoints.UserObject(id).WarningZonesRadius.InMeters / 1852, 2);
                Assert.Empty(d.Canvas.GetLayer("Interaction").FindAll());

                d.Press("btnWarningZone");
                Assert.Equal("Radius:0.43 nm", radius());
                d.Drag(d.ToScreen(d.At(0, 0)), d.ToScreen(d.At(20, 0)));
                // Cancelling after a new drag keeps the earlier 0.43 nm radius.
                d.Press("btnCancel");
                Assert.Equal(0.43, Waypoints.UserObject(id).WarningZonesRadius.InMeters / 1852, 2);

                d.Press("btnWarningZone");
                d.Press("btnRemoveWarningZone");
                // Removing the zone leaves WarningZones null rather than empty.
                Assert.Null(Waypoints.UserObject(id).WarningZones);
            }
        }

        [Fact]
        public void Job18WaypointLibrary()
        {
            using (ChartDriver d = new ChartDriver())
            {
                // Centring on the vessel position puts the waypoints at fixed offsets from it, and
                // the expected distance and bearing of row 1 depend on that.
                d.Canvas.Center = SharedModuleManager.VoyageHandler.Position;
                Waypoints.Create(d.At(100, 50), "Rock");
                Route(d, Waypoints.Create(d.At(-100, 50), "Buoy"));
                Guid anchorage = Waypoints.Create(d.At(-100, -50), "anchorage");
                d.Press("btnWaypointsRoutesTracks");
                d.Press("btnWaypointLibrary");
                NavScrollingGridDialog grid = Assert.IsType<NavScrollingGridDialog>(d.Dialog);
                // Rows are sorted by name regardless of case, so anchorage comes before Buoy.
                Assert.Equal(new[] { "anchorage", "Buoy", "Rock" }, d.Column(2));
                Assert.Equal(new[] { "Yes", "0.80 nm", "297°", "5m" }, new[] { 0, 4, 5, 6 }.Select(c => grid.GridGetCellText(1, c)));

                grid.GridClickRow(2);
                // For Buoy, which R1 uses, the display button is disabled and the delete prompt
                // says one route uses it; confirming removes its row.
                Assert.Equal(ButtonState.Disabled, d.Button("btnDisplayWaypoint").State);
                d.Press("btnDeleteWaypoint");
                Assert.Contains("Delete waypoint Buoy?\nIt is used by routes once.", Message(d));
                d.Answer(true);
                Assert.Equal(new[] { "anchorage", "Rock" }, d.Column(2));

                grid.GridClickRow(1);
                // Hiding anchorage turns its Yes cell into No once the message loop has run.
                d.Press("btnDisplayWaypoint");
                Application.DoEvents();
                Assert.Equal("No", grid.GridGetCellText(1, 0));
                // Adding a waypoint and returning puts WP1 into the name order and selects its
                // row.
                d.Press("btnAddWaypoint");
                d.Press("btnReturn");
                Assert.Equal(new[] { "anchorage", "Rock", "WP1" }, d.Column(2));
                Assert.Equal("WP1", grid.GridGetCellText(grid.GridCurrentSelectedRowIndex, 2));
                Assert.NotNull(ChartDriver.Waypoint("WP1"));

                grid.GridClickRow(1);
                d.Press("btnFindOnChart");
                Assert.Equal(Waypoints.UserObject(anchorage).Position.LatDeg, d.Canvas.Center.LatDeg, 6);
                Assert.Equal("V101", d.ViewId);

                d.Press("btnWaypointsRoutesTracks", "btnWaypointLibrary");
                ((NavScrollingGridDialog)d.Dialog).GridClickRow(1);
                d.Press("btnGoToWaypoint", "btnWaypointLibrary");
                // After Go To from the library, the details button is Normal and Go To is Disabled
                // for the selected row.
                Assert.Equal("Normal Disabled", d.Button("btnWaypointDetails").State + " " + d.Button("btnGoToWaypoint").State);
            }
        }

        [Fact]
        public void DeletingAShownWaypointClosesItsDetails()
        {
            using (ChartDriver d = new ChartDriver())
            {
                Guid id = Waypoints.Create(d.Canvas.Center, "Rock");
                d.Click(d.Canvas.Center);
                d.Press("btnWaypointDetails");
                // Deleting the waypoint whose details are open brings up a message naming it, and
                // answering it closes the details dialog.
                Waypoints.Delete(id);
                Assert.Contains("Rock", Message(d));
                d.Answer(true);
                Assert.Null(d.Dialog);

                id = Waypoints.Create(d.Canvas.Center, "Reef");
                Waypoints.Create(d.At(100, 0), "Rock");
                d.Click(d.Canvas.Center);
                d.Press("btnWaypointDetails");
                d.Type(0, "Rock");
                Assert.Contains("already exists", Message(d));
                // Here the duplicate-name warning is already open when Reef is deleted; the
                // current message then names Reef, and answering it closes the dialog.
                Waypoints.Delete(id);
                Assert.Contains("Reef", Message(d));
                d.Answer(true);
                Assert.Null(d.Dialog);
            }
        }
    }
}
