/*
 * Drives the chart application through a ChartDriver by clicking screen-relative or geographic
 * positions and pressing named soft keys, then checks which view and panel opened, what the canvas
 * layers hold and what the shared handlers recorded. Each test builds its own driver in a using
 * block, and its clicks, presses and assertions run in strict order against that one session. The
 * SharedModuleManager handlers are shared state that the tests also change directly, for example
 * by creating user objects or acquiring radar targets. P, Count, Where and ClickAndReturn cover
 * the repeated steps: building positions in degrees, counting shapes on a layer and reading the
 * view and panel pair.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Torrimex.Obdatra.Applications.AbstractChart;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.SharedLocalModules.AIS;
using Torrimex.Obdatra.SharedUI;
using Xunit;

namespace Torrimex.Obdatra.Tests
{
    public class ClickJobTests
    {
        /// <summary>
        /// Fixed positions shared by several tests; the tide test uses Station both as the canvas
        /// centre and as the click target.
        /// </summary>
        private static readonly GlobePoint Bay = P(47.62, -122.40);
        private static readonly GlobePoint Station = P(47.6026, -122.3393);

        private static GlobePoint P(double lat, double lon)
        {
            return new GlobePoint(Angle.Deg(lat), Angle.Deg(lon));
        }

        /// <summary>
        /// Counts only the shapes of type T among all that the layer returns, so other shape types
        /// on the same layer don't change the count.
        /// </summary>
        private static int Count<T>(ChartDriver d, string layer)
        {
            return d.Canvas.GetLayer(layer).FindAll().OfType<T>().Count();
        }

        /// <summary>
        /// Joins the view id and the current panel name with one space, giving strings such as
        /// "V101 MainPanel" that the assertions compare whole.
        /// </summary>
        private static string Where(ChartDriver d)
        {
            return d.ViewId + " " + d.Menu.CurrentPanel.Name;
        }

        /// <summary>Clicks, notes the view and panel it opened, and returns to the main view.</summary>
        private static string ClickAndReturn(ChartDriver d, GlobePoint pos)
        {
            d.Click(pos);
            string opened = Where(d);
            // Every caller thereby checks that btnReturn leads back to the main view before its
            // next click, so one context cannot carry over into the next check.
            d.Press("btnReturn");
            Assert.Equal("V101 MainPanel", Where(d));
            return opened;
        }

        [Fact]
        public void ClickOpensTheContextOfWhatIsUnderTheCursorAndReturnLeavesIt()
        {
            using (ChartDriver d = new ChartDriver())
            {
                d.Canvas.Center = Bay;
                AISReceiver.Start();
                d.Click(d.At(-300, -250));
                Assert.Equal("V1D ContextMenuDPanel", Where(d));
                Assert.Equal(1, Count<PositionMarker>(d, "Info"));
                Assert.Equal(1, Count<ObjectInfoShape>(d, "Info"));
                // The first press turns the canvas ObjectInfo flag off and removes the info shape;
                // the second press turns it back on so that later contexts open as before.
                d.Press("btnObjectInfo");
                Assert.False(d.Canvas.ObjectInfo);
                Assert.Equal(0, Count<ObjectInfoShape>(d, "Info"));
                d.Press("btnObjectInfo");
                // Leaving the context must empty the Info layer and reset the marker position to
                // zero.
                d.Press("btnReturn");
                Assert.Equal("V101 MainPanel", Where(d));
                Assert.Empty(d.Canvas.GetLayer("Info").FindAll());
                Assert.True(d.View.MarkerPosition.IsZero);

                // Builds a two-point route through the screen offsets (100,-100) and (200,0); the
                // clicks below reuse these offsets, so both places must be changed together.
                d.Click(d.At(100, -100));
                d.Press("btnCreateRoute");
                d.Click(d.At(100, -100));
                d.Click(d.At(200, 0));
                d.Press("btnFinish");
                d.Press("btnReturn");
                d.Press("btnReturn");
                SharedModuleManager.UserObjectHandler.Create(d.At(-100, 100), "Rock");
                SharedModuleManager.RadarTargetHandler.AttachCanvas(d.Canvas);
                SharedModuleManager.RadarTargetHandler.AcquireTarget(d.At(-300, 100));
                // (150,-50) lies midway between the route's two clicked points, (200,0) is its
                // second point, (-100,100) is the Rock object and (-300,100) is the acquired
                // target; each must open a different context.
                Assert.Equal("V1C ContextMenuCPanel", ClickAndReturn(d, d.At(150, -50)));
                Assert.Equal("V1B ContextMenuBPanel", ClickAndReturn(d, d.At(200, 0)));
                Assert.Equal("V1A ContextMenuAPanel", ClickAndReturn(d, d.At(-100, 100)));
                Assert.Equal("V1F CancelMARPATargetPanel", ClickAndReturn(d, d.At(-300, 100)));
                // Targets are deleted and the canvas detached before the last click, so the shared
                // radar handler is left without targets.
                SharedModuleManager.RadarTargetHandler.DeleteAllTargets();
                SharedModuleManager.RadarTargetHandler.DetachCanvas(d.Canvas);
                // Clicked by geographic position rather than by screen offset; after returning, no
                // AIS source may remain selected.
                Assert.Equal("V1E ContextMenuEPanel", ClickAndReturn(d, P(47.635, -122.43)));
                Assert.Equal(string.Empty, SharedModuleManager.AISHandler.SelectedAISSourceKey);

                // btnGoToHere must return to V101 and set the active route's first point to
                // exactly the marker position that was read before the press.
                d.Click(d.At(-200, 200));
                GlobePoint marker = d.View.MarkerPosition;
                d.Press("btnGoToHere");
                Assert.Equal("V101", d.ViewId);
                Route route = SharedModuleManager.RouteHandler.Route(SharedModuleManager.VoyageHandler.CurrentRouteID);
                Assert.True(route.Point(0).Position.ExactlyEquals(marker));
            }
        }

        [Fact]
        public void QueryChartListsTheObjectsAndWaypointsNearTheMarkerAndItsPhotos()
        {
            using (ChartDriver d = new ChartDriver())
            {
                // The click at (0,-8) must fall on the marina chart object, and the Fuel Dock
                // created at (3,3) must lie close enough to the marker to be listed.
                d.Canvas.Center = P(47.6295, -122.395);
                SharedModuleManager.UserObjectHandler.Create(d.At(3, 3), "Fuel Dock");
                d.Click(d.At(0, -8));
                d.Press("btnQueryChart");
                Assert.Equal("Chart Object Details", d.Dialog.DialogTitle);
                string text = d.Find<TextBox>().Text;
                // The details text starts with the charted object and then lists the waypoints
                // near the marker, including the Fuel Dock.
                Assert.StartsWith("Elliott Bay Marina (Marina)", text);
                Assert.Contains("►Waypoints", text);
                Assert.Contains("Fuel Dock", text);
                d.Press("btnPhotos");
                // The photo count in the title must match the number of pictures the PictureList
                // holds.
                Assert.Equal("3 Photos", d.Dialog.DialogTitle);
                Assert.Equal(3, d.Find<PictureList>().Controls.Count);
                // Two returns are needed: the first closes the photos dialog and the second closes
                // the details dialog, which leaves context D open.
                d.Press("btnReturn");
                d.Press("btnReturn");
                Assert.Equal("V1D ContextMenuDPanel", Where(d));

                // A click at (-400,250) has no chart data, so the text is the fixed message and
                // the Photos key is disabled.
                d.Click(d.At(-400, 250));
                d.Press("btnQueryChart");
                Assert.Equal("No chart information at this position.", d.Find<TextBox>().Text);
                Assert.Equal(ButtonState.Disabled, d.Button("btnPhotos").State);
            }
        }

        /// <summary>Dates are picked in the station's local day unless UTC is on.</summary>
        [Fact]
        public void TideDetailsShowTheStationUnderTheMarkerDayByDay()
        {
            using (ChartDriver d = new ChartDriver())
            {
                d.Canvas.Center = Station;
                // Clicking the station itself relabels the query key as Tide|Details.
                d.Click(Station);
                Assert.Equal("Tide|Details", d.Button("btnQueryChart").Text);
                d.Press("btnQueryChart");
                Assert.Equal("Tide: Seattle, Elliott Bay", d.Dialog.DialogTitle);
                ITideDiagram tide = d.Find<ITideDiagram>();
                d.Press("btnToday");
                // btnToday sets the diagram to the current UTC time; the one-minute window allows
                // for the time that passes between the press and the check.
                Assert.InRange((tide.CurrentUtc - DateTime.UtcNow).TotalMinutes, -1, 1);
                // Set to 03:00 UTC, so two days forward and one back leave it exactly one day
                // later at the same hour.
                tide.CurrentUtc = new DateTime(2026, 6, 16, 3, 0, 0, DateTimeKind.Utc);
                d.Press("btnNextDay");
                d.Press("btnNextDay");
                d.Press("btnPrevDay");
                // DateTime equality ignores Kind, so this expected value with an unspecified kind
                // matches the UTC one.
                Assert.Equal(new DateTime(2026, 6, 17, 3, 0, 0), tide.CurrentUtc);
                d.Press("btnSelectDate");
                // The calendar preselects the day before the UTC date, because 03:00 UTC still
                // falls on the previous day in the station's local time.
                Assert.Equal(new DateTime(2026, 6, 16), d.Find<MonthCalendar>().SelectionStart);
                // Cancel must leave CurrentUtc unchanged; the check below follows a fresh pick.
                d.Press("btnCancel");
                d.Press("btnSelectDate");
                d.Find<MonthCalendar>().SetDate(new DateTime(2026, 7, 4));
                d.Press("btnOK");
                // Picking a local day keeps 03:00 UTC as the time of day, which lands on the next
                // UTC date, the reverse of the preselection above.
                Assert.Equal(new DateTime(2026, 7, 5, 3, 0, 0), tide.CurrentUtc);
                Assert.False(tide.OutputUtc);
                d.Press("btnUtc");
                Assert.True(tide.OutputUtc);
                d.Press("btnReturn");
                // Return from the tide dialog goes back to context D, not to the main view.
                Assert.Equal("ContextMenuDPanel", d.Menu.CurrentPanel.Name);
            }
        }

        [Fact]
        public void CreateWaypointAtTheCursorOrFromContextDOpensItsDetails()
        {
            using (ChartDriver d = new ChartDriver())
            {
                d.Canvas.Center = Bay;
                d.Press("btnWaypointsRoutesTracks");
                d.Press("btnCreateWaypoint");
                // The waypoints menu leads to CreateWaypointPanel in view V106.
                Assert.Equal("V106 CreateWaypointPanel", Where(d));
                GlobePoint at = d.At(50, 60);
                // In this mode a click creates WP1 near the clicked position and opens its
                // NavWaypointDetailsDialog for that waypoint.
                d.Click(at);
                UserObject first = ChartDriver.Waypoint("WP1");
                Assert.True(first.Position.Equals(at, 5));
                Assert.IsType<NavWaypointDetailsDialog>(d.Dialog);
                Assert.Equal(first.ID, d.Dialog.ID);
                // Return closes the dialog but stays in V106; two more returns reach the main
                // view.
                d.Press("btnReturn");
                Assert.Equal("V106", d.ViewId);
                d.Press("btnReturn");
                d.Press("btnReturn");

                d.Click(d.At(-200, -200));
                GlobePoint marker = d.View.MarkerPosition;
                d.Press("btnCreateWaypointHere");
                // Pumps the pending window messages so that work queued by the press has finished
                // before WP2 and its dialog are checked.
                Application.DoEvents();
                UserObject second = ChartDriver.Waypoint("WP2");
                // Unlike the cursor path, this waypoint is placed exactly at the marker.
                Assert.True(second.Position.ExactlyEquals(marker));
                Assert.Equal(second.ID, d.Dialog.ID);
            }
        }

        [Fact]
        public void GoToCursorFollowsTheClickedPositionAndMobConfirmationDropsAMobWaypoint()
        {
            using (ChartDriver d = new ChartDriver())
            {
                d.Canvas.Center = Bay;
                d.Press("btnGoTo");
                // In GoToCursor mode the next click becomes the destination and returns to V101 at
                // once.
                d.Press("btnGoToCursor");
                Assert.Equal("V109 GoToCursorPanel", Where(d));
                GlobePoint dest = d.At(-120, 80);
                d.Click(dest);
                Assert.Equal("V101", d.ViewId);
                Route route = SharedModuleManager.RouteHandler.Route(SharedModuleManager.VoyageHandler.CurrentRouteID);
                Assert.True(route.Point(0).Position.Equals(dest, 5));
                // The active route is drawn as exactly one RouteShape on the ActiveRoute layer.
                Assert.Equal(1, Count<RouteShape>(d, "ActiveRoute"));

                // Own-ship position is read before F9, because the MOB waypoint must land exactly
                // there.
                GlobePoint mob = SharedModuleManager.VoyageHandler.Position;
                d.Key(System.Windows.Forms.Keys.F9);
                Assert.Equal("Man Overboard", d.Dialog.DialogTitle);
                // Confirming the Man Overboard dialog creates a waypoint named MOB with the MOB
                // flag and image.
                d.Answer(true);
                UserObject uo = ChartDriver.Waypoint("MOB");
                Assert.True(uo.Position.ExactlyEquals(mob));
                Assert.True(uo.OneOf(UserObjectFlags.MOB));
                Assert.Equal("MOB", uo.ImageID);
            }
        }
    }
}
