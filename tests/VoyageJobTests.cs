/*
 * Drives whole voyage features of the chart application through ChartDriver: the Go To panel for
 * positions, waypoints and routes, the recorded track and its library, the distance and
 * range-bearing display, and commands typed as a waypoint name. Boat movement comes from NMEA RMC
 * fixes replayed into the shared voyage, and the handlers are read through SharedModuleManager.
 * Each test owns one driver for its lifetime. Helpers pick grid rows by cell text and read menu
 * labels as single lines.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.Common.UnitConversion;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.SharedUI;
using Torrimex.Obdatra.UICanvas;
using Xunit;

namespace Torrimex.Obdatra.Tests
{
    public class VoyageJobTests
    {
        private static VoyageHandler Voyage => SharedModuleManager.VoyageHandler;
        private static TrackHandler Tracks => SharedModuleManager.TrackHandler;

        /// <summary>
        /// Replays fixes count of RMC fixes one second apart, each dLat degrees further north of
        /// from at the same longitude.
        /// </summary>
        private static void Sail(GlobePoint from, double dLat, int fixes)
        {
            ChartDriver.Replay(Enumerable.Range(0, fixes).Select(i =>
                NMEAReader.RMC(DateTime.UtcNow.AddSeconds(i), new GlobePoint(Angle.Deg(from.LatDeg + i * dLat), from.Lon))).ToArray());
        }

        private static void Pick(ChartDriver d, int column, string text)
        {
            // Clicks every row whose cell in column matches text, skipping a row that is already
            // selected. Clicking the selected row deselects it, as the route pick below shows.
            var grid = (NavScrollingGridDialog)d.Dialog;
            for (int row = 1; row <= grid.RowCount; row++)
                if (grid.GridGetCellText(row, column) == text && grid.GridCurrentSelectedRowIndex != row)
                    grid.GridClickRow(row);
        }

        /// <summary>
        /// Joins the texts of the named menu controls with spaces, turning each label's line breaks
        /// into spaces.
        /// </summary>
        private static string Labels(ChartDriver d, params string[] names) =>
            string.Join(" ", names.Select(name => d.Menu.GetControl(name).Text.Replace('\n', ' ')));

        [Fact]
        public void GoToPanelGoesToAPositionOrWaypointAndFollowsARoute()
        {
            using (ChartDriver d = new ChartDriver())
            {
                var routes = SharedModuleManager.RouteHandler;
                // Bravo is a waypoint west of the centre. Rte gets three points appended with
                // index -1, 100 pixels apart on one row.
                var bravo = d.At(-100, 50);
                SharedModuleManager.UserObjectHandler.Create(bravo, "Bravo");
                Guid r = routes.CreateRoute("Rte");
                for (int i = 0; i < 3; i++)
                    routes.InsertRoutePoint(r, -1, d.At(100 * i, -100), Guid.Empty);

                d.Press("btnGoTo");
                d.Press("btnGoToLatLon");
                // 0 30 N and 0 15 W are 0°30' and 0°15', so the expected point is 0.5° latitude
                // and -0.25° longitude.
                d.Type(0, "0 30 N");
                d.Type(1, "0 15 W");
                d.Press("btnFindOnChart");
                var there = new GlobePoint(Angle.Deg(0.5), Angle.Deg(-0.25));
                // Find on Chart shows V1D with a marker at the typed position.
                Assert.True(d.ViewId == "V1D" && d.View.MarkerPosition.Equals(there, 4));
                d.Press("btnReturn");
                d.Press("btnGoTo");
                d.Press("btnGoToLatLon");
                d.Press("btnCancel");
                // Cancel returns to V101 with nothing followed.
                Assert.True(d.ViewId == "V101" && Voyage.CurrentRouteID == Guid.Empty);
                d.Press("btnGoTo");
                d.Press("btnGoToLatLon");
                // Pressing Go To inside the lat/lon panel starts the go-to, and the active route
                // point is the typed position.
                d.Press("btnGoTo");
                Assert.True(routes.ActiveRoutePoint().Position.Equals(there, 4));

                d.Press("btnGoTo");
                d.Press("btnCancelFollowRoute");
                d.Press("btnGoTo");
                d.Press("btnSelectWaypoint");
                Pick(d, 2, "Bravo");
                d.Press("btnOK");
                Assert.True(routes.ActiveRoutePoint().Position.ExactlyEquals(bravo));
                d.Press("btnGoTo");
                // With a waypoint target, the cancel button's text names a go-to.
                Assert.Equal("Cancel|GoTo|Waypoint", d.Button("btnCancelFollowRoute").Text);
                d.Press("btnCancelFollowRoute");

                d.Press("btnGoTo");
                d.Press("btnSelectRoute");
                Pick(d, 1, "Rte");
                var list = (NavScrollingGridDialog)d.Dialog;
                // Clicking the already selected row deselects it and disables OK; Pick then
                // selects it again.
                list.GridClickRow(list.GridCurrentSelectedRowIndex);
                Assert.Equal(ButtonState.Disabled, d.Button("btnOK").State);
                Pick(d, 1, "Rte");
                d.Press("btnOK");
                d.Press("btnGoTo");
                Assert.Equal("Cancel|Follow|Route", d.Button("btnCancelFollowRoute").Text);
                // At the first point Previous is disabled. Next moves the target to index 1 and
                // enables Previous.
                Assert.Equal(ButtonState.Disabled, d.Button("btnPreviousWaypoint").State);
                d.Press("btnNextWaypoint");
                Assert.Equal(1, routes.Route(r).Index(Voyage.CurrentRoutePointID));
                Assert.Equal(ButtonState.Enabled, d.Button("btnPreviousWaypoint").State);
                // The cross-track error, rounded to the metre, is nonzero after the target changes
                // and zero after Reset XTE.
                Assert.NotEqual(0, Math.Round(Voyage.CrossTrackError.InMeters));
                d.Press("btnResetXTE");
                Assert.Equal(0, Math.Round(Voyage.CrossTrackError.InMeters));
                d.Press("btnNextWaypoint");
                // On the last point Next is disabled. Reversing the route makes the old last point
                // first and enables Next again.
                Assert.Equal(ButtonState.Disabled, d.Button("btnNextWaypoint").State);
                var last = routes.Route(r).Point(2).Position;
                d.Press("btnReverseRoute");
                Assert.True(routes.Route(r).Point(0).Position.ExactlyEquals(last));
                Assert.Equal(ButtonState.Enabled, d.Button("btnNextWaypoint").State);
            }
        }

        [Fact]
        public void TrackIsRecordedShownAndKeptInTheLibrary()
        {
            using (ChartDriver d = new ChartDriver())
            {
                // Four fixes 0.0002° apart all land in the new track, which is drawn on the Track
                // layer.
                Sail(d.At(0, 0), 0.0002, 4);
                var old = Tracks.Track(Voyage.CurrentTrackID);
                Assert.Equal(4, old.TotalCount);
                Assert.NotNull(d.Canvas.GetLayer("Track").FindFirst(new Layer.TypeSearch(typeof(TrackShape))));
                d.Press("btnWaypointsRoutesTracks");
                // Show Tracks toggles the layer's visibility.
                d.Press("btnShowTracks");
                Assert.False(d.Canvas.GetLayer("Track").Visible);
                d.Press("btnShowTracks");
                Assert.True(d.Canvas.GetLayer("Track").Visible);

                d.Press("btnTrackLibrary");
                var grid = (NavScrollingGridDialog)d.Dialog;
                // Delete is disabled until a track is picked, and Start New Track adds a second
                // row.
                Assert.Equal(ButtonState.Disabled, d.Button("btnDeleteTrack").State);
                d.Press("btnStartNewTrack");
                Application.DoEvents();
                Assert.Equal(2, grid.RowCount);
                Pick(d, 1, old.Name);
                d.Choose("btnDisplayTrack", "No");
                d.Choose("btnShowDirection", "Yes");
                // Renaming to the current track's name raises a Rename question. It is answered,
                // and the rename is then repeated with Harbour run.
                d.Press("btnRenameTrack");
                d.Type(0, Tracks.Track(Voyage.CurrentTrackID).Name);
                d.Press("btnOK");
                Assert.Equal("Rename", d.Dialog.DialogTitle);
                d.Answer(true);
                d.Press("btnRenameTrack");
                d.Type(0, "Harbour run");
                d.Press("btnOK");
                Application.DoEvents();
                Func<int, string> cell = column => grid.GridGetCellText(grid.GridCurrentSelectedRowIndex, column);
                // For the selected row, column 0 shows the display flag, column 1 the name and
                // column 4 the direction flag.
                Assert.Equal("No|Harbour run|Yes", cell(0) + "|" + cell(1) + "|" + cell(4));

                string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Harbour run.nmea");
                try
                {
                    // Typing ?0/ as the new name writes the track to Harbour run.nmea in the
                    // Personal folder, one line per fix, and leaves the name unchanged. The
                    // finally block removes the file.
                    d.Press("btnRenameTrack");
                    d.Type(0, "?0/");
                    d.Press("btnOK");
                    Assert.Equal(4, File.ReadAllLines(file).Length);
                    Assert.Equal("Harbour run", old.Name);
                }
                finally
                {
                    File.Delete(file);
                }
                // Deletion asks for confirmation. After yes, the track is gone and one row
                // remains.
                d.Press("btnDeleteTrack");
                d.Answer(false);
                Assert.NotNull(Tracks.Track(old.ID));
                d.Press("btnDeleteTrack");
                d.Answer(true);
                Application.DoEvents();
                Assert.Null(Tracks.Track(old.ID));
                Assert.Equal(1, grid.RowCount);
            }
        }

        [Fact]
        public void DistanceFromTheBoatOrPointToPoint()
        {
            using (ChartDriver d = new ChartDriver())
            {
                // A single fix puts the boat at the chart centre.
                Sail(d.At(0, 0), 0, 1);
                d.Press("btnDistance");
                var north = d.At(0, -200);
                // The click lies 200 pixels straight up the screen, so the bearing to is 000° and
                // the bearing from is 180°. The time is the rhumb range divided by the cruising
                // speed, shown as 10.0 kn.
                d.Click(north);
                double m = GlobeCalc.Instance(Curve.Rhumb).Length(Voyage.Position, north).InMeters;
                var time = Distance.Meters(m) / SharedModuleManager.NavSettingsHandler.CruisingSpeed;
                Assert.Equal("Range: " + string.Format(NauticalFormatProvider.Instance, NauticalFormatProvider.DistFmt(m), m)
                    + " Time at cruising speed 10.0 kn: " + time.ToShortString() + " Bearing to: 000° Bearing from: 180°",
                    Labels(d, "lblRangeText", "lblTimeAtCruisingSpeedText", "lblBearingToText", "lblBearingFromText"));
                Control timeLabel = d.Menu.GetControl("lblTimeAtCruisingSpeedText");
                // The time label must be tall enough for its word-wrapped text at its width.
                Assert.True(timeLabel.Height >= TextRenderer.MeasureText(timeLabel.Text, timeLabel.Font, new System.Drawing.Size(timeLabel.Width, 0), TextFormatFlags.WordBreak).Height);

                // Point to Point from (-100, 100) to (100, 100) is a leg due east, so it reads
                // 090° to and 270° from once the cursor rests on the end.
                d.Choose("btnRangeBearing", "Point to Point");
                d.Click(d.At(-100, 100));
                d.Click(d.At(100, 100));
                d.Hover(d.ToScreen(d.At(100, 100)));
                Assert.Equal("Bearing to: 090° Bearing from: 270°", Labels(d, "lblBearingToText", "lblBearingFromText"));
                d.Press("btnReturn");
                // Returning clears the interaction shapes.
                Assert.Empty(d.Canvas.GetLayer("Interaction").FindAll());
            }
        }

        [Fact]
        public void SpecialCommandsTypedAsAWaypointName()
        {
            using (ChartDriver d = new ChartDriver())
            {
                Guid w = SharedModuleManager.UserObjectHandler.Create(d.At(50, 50), "W1");
                d.Click(d.At(50, 50));
                d.Press("btnWaypointDetails");
                // Types a command into field 0 of Waypoint Details and returns the trimmed notes
                // of W1, where the command's output appears.
                Func<string, string> run = command =>
                {
                    d.Type(0, command);
                    return SharedModuleManager.UserObjectHandler.UserObject(w).Notes.Trim();
                };
                // The commands run in this order, and each reply is matched in turn. The position
                // reply is cut to its first 29 characters, and the PositionGenerator text is read
                // after ?3/ and after ?4/.
                string[] seen = { run("?3/Voyage.nmea"), Voyage.PositionGenerator.ToString(), run("?2/").Substring(0, 29),
                    run("?4/"), Voyage.PositionGenerator.ToString(), run("?1/"), run("?5/"), run("?6/") };
                Assert.Equal(new[] { "Voyage.nmea start", "True", "Pos 47.61800 -122.39300 valid", "stop", "False",
                    "0 error(s)", "0 error(s)", "Route and UserObject cache refresh" }, seen);

                // A route is followed while a route point shape with no route sits on the
                // ActiveRoute layer. In that state ?1/ reports E218 and ?5/ reports E304, with no
                // E999 in either.
                Guid route = SharedModuleManager.RouteHandler.CreateRoute("R1");
                SharedModuleManager.RouteHandler.FinishEditRoute(route, new Guid[2], new[] { d.At(-100, 0), d.At(-200, 0) }, new Guid[2], null);
                Voyage.FollowRoute(route, Guid.Empty);
                d.Canvas.GetLayer("ActiveRoute").Add(new RoutePointShape(null, d.At(-150, 50)));
                string check = run("?1/"), repair = run("?5/");
                Assert.True(check.Contains("E218") && !check.Contains("E999"), check);
                Assert.True(repair.Contains("E304") && !repair.Contains("E999"), repair);
                // Finds an open form by its caption.
                Func<string, Form> form = name => Application.OpenForms.Cast<Form>().First(f => f.Text == name);
                run("?0/***");
                form("Properties").Close();
                run("?7/");
                Form viewer = form("Channels");
                run("?7/ ");
                Assert.False(viewer.Visible);
            }
        }
    }
}
