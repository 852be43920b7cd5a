/*
 * Runs chart-application scenarios end to end through a ChartDriver: it presses soft keys, clicks,
 * drags and sends keys, then checks the view id, the menu panel, key captions, canvas layer
 * contents and the shared chart settings. The constructor copies fresh CMapSettings into both
 * "Ch.Unshared" and "Ch.Shared1", clears the voyage handler's heading-sensor field and replays one
 * GPS fix, so every test starts from the same vessel state. That state lives in
 * SharedModuleManager singletons and the static Charts handler, so one test's changes carry into
 * the next unless the constructor resets them. Helpers turn layers, keys, the boat offset and
 * guard-zone pixels into values that are easy to assert.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Torrimex.Obdatra.Applications.AbstractChart;
using Torrimex.Obdatra.Applications.Chart;
using Torrimex.Obdatra.Applications.Common;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.SharedUI;
using Torrimex.Obdatra.Theme;
using Xunit;

namespace Torrimex.Obdatra.Tests
{
	public class PaneJobTests
	{
		/// <summary>
		/// Shared by every test. Settings and dispatchers are looked up by settings id
		/// ("Ch.Unshared", "Ch.Shared1"), so the same id gives the same settings object in every
		/// pane.
		/// </summary>
		private static readonly ChartHandler Charts = SharedModuleManager.ChartHandler;

		public PaneJobTests()
		{
			foreach (string id in new[] { "Ch.Unshared", "Ch.Shared1" })
				new Applications.Chart.CMap.CMapSettings().CopyTo(Charts.Settings(id));
			// With this field false, the info bar shows the heading as "?" and choosing
			// VesselHeading orientation raises the "No heading" dialog.
			ChartDriver.SetField(SharedModuleManager.VoyageHandler, "_HasHeadingSensor", false);
			Fix();
		}

		private static void Online(bool online)
		{
			ChartDriver.SetField(ServerStatusTracking.NodeStatusRegister.Instance, "_Online", online);
		}

		/// <summary>
		/// The RMC sentence sets the position, 6.0 kn speed and 315° course that the tests read
		/// back from the info bar and from the CourseUp azimuth.
		/// </summary>
		private static void Fix()
		{
			ChartDriver.Replay("$GPRMC,170000.00,A,4737.0800,N,12223.5800,W,6.0,315.0,150626,16.0,E,A*13");
		}

		/// <summary>
		/// Joins the type names of every object in the named layers, in the order the layers are
		/// given. It returns an empty string when the layers hold nothing, which lets Assert.Empty
		/// check for no shapes.
		/// </summary>
		private static string Shapes(PaneBaseControl pane, params string[] layers)
		{
			return string.Join(" ", layers.SelectMany(l => pane.GetCanvas().GetLayer(l).FindAll().Cast<object>()).Select(o => o.GetType().Name));
		}

		/// <summary>
		/// With no pane given, the key is read through the driver; otherwise it is read from that
		/// pane's own menu, so a pane's caption can be compared with another pane's.
		/// </summary>
		private static string Text(ChartDriver d, string button, PaneBaseControl pane = null)
		{
			return (pane == null ? d.Button(button) : pane.ApplicationMenu.GetButton(button)).AdditionalButtonText;
		}

		/// <summary>
		/// Screen offset in pixels from the canvas centre to the vessel. Converting both points to
		/// Size allows the subtraction. For example, a boat drawn at (320, 300) with the centre at
		/// (320, 240) gives (0, 60), and a centred boat gives Size.Empty.
		/// </summary>
		private static Size Boat(ChartDriver d)
		{
			return (Size)d.ToScreen(SharedModuleManager.VoyageHandler.Position) - (Size)d.ToScreen(d.Canvas.Center);
		}

		/// <summary>
		/// Renders the canvas into a bitmap and counts the pixels whose colour exactly equals the
		/// palette's guard-zone colour. Each index i maps to x = i % width and y = i / width, so on
		/// a 640-pixel-wide canvas, i = 1300 is pixel (20, 2).
		/// </summary>
		private static int ZonePixels(ChartDriver d)
		{
			Bitmap b = new Bitmap(d.Canvas.Width, d.Canvas.Height);
			d.Canvas.DrawToBitmap(b, new Rectangle(Point.Empty, b.Size));
			Color zone = Palette.GetColor(SharedUI.Pen.GuardZone);
			return Enumerable.Range(0, b.Width * b.Height).Count(i => b.GetPixel(i % b.Width, i / b.Width) == zone);
		}

		[Fact]
		public void Start_ShowsTheChartWidgetsVesselInfoBarAndMainKeys()
		{
			using (ChartDriver d = new ChartDriver())
			{
				Assert.Equal("V101 MainPanel", d.ViewId + " " + d.Menu.CurrentPanel.Name);
				Assert.Equal("ScaleSymbol DepthUnitIndicator PanZone GuardZoneSymbol NavigationSymbol BoatShapeSelector",
					Shapes(d.Pane, "Window", "Zone", "Vessel"));
				// Replays the fix with the driver open. The bar texts then follow that sentence,
				// and the heading reads "?" because the constructor cleared the sensor field.
				Fix();
				Assert.Equal("Normal scale|Boat: 47°37.080'N 122°23.580'W|SOG:6.0 kn|COG:315°|HDG:?",
					d.Pane.pnlOverscale.Text + "|" + d.Pane.pnlPosition.Text + "|" + d.Pane.pnlRoute.Text);
				// Goes to a point 100 pixels right of the centre. The route panel then shows an
				// active destination, and the guard zone is drawn only after its setting is turned
				// on.
				SharedModuleManager.VoyageHandler.GoToPosition(d.At(100, 0));
				Assert.StartsWith("Active: ", d.Pane.pnlRoute.Text);
				Assert.Equal(0, ZonePixels(d));
				Charts.Dispatcher("Ch.Unshared").GuardZone = true;
				Assert.True(ZonePixels(d) > 20);
			}
		}

		[Fact]
		public void Start_SixViews_OfflinePanesShowNoWaypoints_AStoppedEngineRecycles()
		{
			using (ChartDriver d = new ChartDriver())
			{
				SharedModuleManager.UserObjectHandler.Create(d.At(10, 10), "W1");
				// Slot 0 is the driver's own pane. The other five slots are filled by OpenPane
				// below, so the array ends with six panes.
				PaneBaseControl[] panes = { d.Pane, null, null, null, null, null };
				// Opens the pane while the node is offline. Even after going back online, the pane
				// stays on MainPanel, reports itself unavailable, keeps its menu disabled and
				// shows no waypoints.
				Online(false);
				panes[1] = Program.OpenPane(d.App, "Ch.Unshared");
				panes[1].ApplicationMenu.GetButton("btnChartSettings").PerformClick();
				Online(true);
				Assert.Equal("MainPanel False False", panes[1].ApplicationMenu.CurrentPanel.Name + " " + panes[1].Available + " " + panes[1].ApplicationMenu.Enabled);
				Assert.Empty(Shapes(panes[1], "WayPoint"));
				for (int i = 2; i < 6; i++)
					panes[i] = Program.OpenPane(d.App, "Ch.Unshared");
				Assert.Equal("UserObjectShape", Shapes(panes[5], "WayPoint"));
				// Closing the pane in slot 2 and opening another gives the new one View2, so view
				// names follow the free slot and run View0 to View5.
				Program.ClosePane(panes[2]);
				panes[2] = Program.OpenPane(d.App, "Ch.Unshared");
				Assert.Equal("View0 View1 View2 View3 View4 View5", string.Join(" ", panes.Select(p => ((ChartCanvas)p.GetCanvas()).ViewName)));
				foreach (PaneBaseControl p in panes.Skip(1))
					Program.ClosePane(p);
				// After the extra panes close and Charts.Suspend runs, a request for Ch.Unshared
				// content is still answered as Available.
				Charts.Suspend();
				Assert.Equal(AppUnavailableReason.Available, d.App.GetAppUnavailableReason(new ChangePaneContentsEventArgs("Ch.Unshared")));
			}
		}

		[Fact]
		public void ZoomAndPan_KeysFrameArrowsAndPanZones_ShowBoatRecentres()
		{
			using (ChartDriver d = new ChartDriver())
			{
				double scale = d.Canvas.MapScale;
				d.Press("btnChartView");
				ChartDriver.Press((MultiButton)d.Menu.CurrentPanel.Controls.Last());
				// The Add key doubles MapScale and Subtract halves it again. The F9 presses in
				// between raise a NavMessageDialog that is answered yes and then no.
				d.Send(Keys.Add);
				Assert.Equal(scale * 2, d.Canvas.MapScale);
				d.Send(Keys.F9);
				d.Answer(true);
				d.Send(Keys.Subtract);
				Assert.Equal(scale, d.Canvas.MapScale);
				d.Send(Keys.F9);
				Assert.IsType<NavMessageDialog>(d.Dialog);
				d.Answer(false);
				// Drag-zooms to a box 200 by 100 pixels around the centre. The resulting scale
				// must lie between one ninth and one quarter of the start scale.
				d.Drag(d.ToScreen(d.At(-100, -50)), d.ToScreen(d.At(100, 50)));
				Assert.InRange(d.Canvas.MapScale, scale / 9, scale / 4);
				double lon = d.Canvas.Center.LonDeg, lat = d.Canvas.Center.LatDeg;
				// The Right key and a click 5 pixels below the top edge, inside a pan zone, move
				// the centre east and north.
				d.Key(Keys.Right);
				d.Click(new Point(d.Canvas.Width / 2, 5));
				Assert.True(d.Canvas.Center.LonDeg > lon && d.Canvas.Center.LatDeg > lat);
				Assert.Equal("Off", Text(d, "btnShowBoat"));
				d.Press("btnShowBoat");
				// Turning ShowBoat on recentres the chart, so the boat offset becomes Size.Empty.
				Assert.Equal("On " + Size.Empty, Text(d, "btnShowBoat") + " " + Boat(d));
			}
		}

		[Fact]
		public void ChartView_PanesOfAGroupShowEachChangeOnTheirKeys()
		{
			using (ChartDriver d = new ChartDriver())
			{
				PaneBaseControl shared = Program.OpenPane(d.App, "Ch.Shared1"), other = Program.OpenPane(d.App, "Ch.Unshared");
				// ShowBoat is set on the shared group's dispatcher before the driver's pane joins
				// the group, so the pane's key then shows "Off".
				Charts.Dispatcher("Ch.Shared1").ShowBoat = false;
				d.Choose("btnChartView", "Ch.Shared1");
				Assert.Equal("Ch.Shared1 Shared 1 Off", d.Canvas.SettingsID + " " + Text(d, "btnChartView") + " " + Text(d, "btnShowBoat"));
				string untouched = Text(d, "btnGuardZone", other);
				// Turning the guard zone on in the driver's pane also turns it on in the other
				// Ch.Shared1 pane, while the Ch.Unshared pane keeps its caption.
				d.Press("btnChartSettings", "btnGuardZone");
				Assert.Equal("On", Text(d, "btnGuardZone", shared));
				Assert.Equal(untouched, Text(d, "btnGuardZone", other));
				Program.ClosePane(shared);
				Program.ClosePane(other);
			}
		}

		[Fact]
		public void ChartSettings_TheKeysOfTheThreePanelsSetThem()
		{
			using (ChartDriver d = new ChartDriver())
			{
				IChartSettings s = d.Canvas.Settings;
				d.Press("btnChartSettings", "btnVesselOffset");
				// The vessel-offset key moves the boat about a quarter of the canvas height from
				// the centre, with one pixel of tolerance for rounding.
				Assert.InRange(Boat(d).Height, d.Canvas.Height / 4 - 1, d.Canvas.Height / 4 + 1);
				d.Choose("btnChartOrientation", "CourseUp");
				// CourseUp turns the chart to the 315° course from the replayed fix.
				Assert.Equal(315, d.Canvas.Azimuth.InDeg, 3);
				// Orientation is chosen while the radar is transmitting with the overlay on and no
				// heading sensor, which raises the "No heading" dialog.
				Charts.Dispatcher("Ch.Unshared").RadarOverlay = true;
				SharedModuleManager.RadarHandler.Status = RadarStatusEnum.Transmitting;
				d.Choose("btnChartOrientation", "VesselHeading");
				SharedModuleManager.RadarHandler.Status = RadarStatusEnum.StandBy;
				Assert.Equal("No heading", d.Dialog.DialogTitle);
				d.Answer(true);
				d.Press("btnGuardZone", "btnShowPredictor", "btnBoatSymbol", "btnGoToChartDetail");
				d.Choose("btnChartDetail", "High");
				d.Press("btnShadeSafeDepths", "btnSafeSoundings", "btnLightSectors", "btnReturn", "btnOtherSettings",
					"btnChartText", "btnChartBoundary", "btnLatLongGrid");
				Assert.True(s.GuardZone && !s.PredictorLine && s.TwoShades && s.SafeContour && s.SafeSoundings && !s.LightSectorsOn
					&& !s.LightsInfo && !s.ChartText && s.ShowMapBoundaries && s.LatLonGrid && s.Detail == ChartDetail.High);
				// Pressing btnBoatSymbol moves the boat selector, the second shape on the Vessel
				// layer, to index 1.
				Assert.Equal(1, ((BoatShapeSelector)d.Canvas.GetLayer("Vessel").FindAll()[1]).Index.Value);
				Assert.Equal("V110 On", d.ViewId + " " + Text(d, "btnLatLongGrid"));
				// Checks every setting key on the last panel against the settings property it
				// names, read by reflection: true must show "On" and false "Off". A property that
				// is not a bool would throw at the cast.
				foreach (MultiButton key in d.Menu.CurrentPanel.Controls.OfType<MultiButton>().Where(k => k.SettingID != null))
					Assert.Equal((bool)s.GetType().GetProperty(key.SettingID).GetValue(s) ? "On" : "Off", key.AdditionalButtonText);
			}
		}

		[Fact]
		public void Overlays_KeysAndTheMoreOverlaysDialogSwitchThem()
		{
			using (ChartDriver d = new ChartDriver())
			{
				IChartSettings s = d.Canvas.Settings;
				d.Press("btnOverlays", "btnPhotoOverlay", "btnTidalFlowCurrents", "btnPortsMarinas", "btnRoads", "btnOtherOverlays");
				Assert.True(s.PhotoOverlay && !s.TidesCurrents && !s.PortsMarinas && s.RoadsPOI);
				Common.UI.NavScrollingGridDialog grid = (Common.UI.NavScrollingGridDialog)d.Dialog;
				ChartHandler.VADInfo[] vads = Charts.GetSupplementaryDatabases();
				// Index of the supplementary database with ID 190 in the list that the "More
				// Overlays" grid shows as rows.
				int fishing = Array.FindIndex(vads, v => v.ID == 190);
				Assert.Equal("More Overlays " + vads.Length, grid.DialogTitle + " " + grid.RowCount);
				grid.GridClickRow(fishing);
				Assert.Equal("On", Text(d, "btnOverlayEnabled"));
				d.Press("btnOverlayEnabled");
				// Pressing btnOverlayEnabled closes the dialog and disables that database. It is
				// turned back on directly through Charts afterwards.
				Assert.False(d.Dialog != null || Charts.GetSupplementaryDatabases()[fishing].Enabled);
				Charts.SetLayerEnabled(190, true);
				d.Press("btnReturn");
				// Roads were switched in the Ch.Unshared settings only, so the Ch.Shared1 settings
				// still show them Off.
				d.Choose("btnChartView", "Ch.Shared1");
				d.Press("btnOverlays");
				Assert.Equal("Off", Text(d, "btnRoads"));
			}
		}

		[Fact]
		public void PaneLife_DeactivateSavesTheEditAndClears_NotificationsAndThemeReachIt()
		{
			using (ChartDriver d = new ChartDriver())
			{
				SelectionHandler selection = SharedModuleManager.SelectionHandler;
				// This click comes before Create Route, so only the next two clicks become route
				// points, and the saved route holds 2.
				d.Click(d.At(0, 100));
				d.Press("btnCreateRoute");
				d.Click(d.At(50, 100));
				d.Click(d.At(100, 100));
				Guid id = selection.Edited;
				// Deactivating ends the edit. The route is stored, the edit id is cleared, the
				// pane returns to V101, the Info layer empties and the marker is reset.
				d.Pane.DeactivatePane();
				Assert.Equal("2 False V101  True", SharedModuleManager.RouteHandler.Route(id).Count + " " + (selection.Edited == id) + " " + d.ViewId + " " + Shapes(d.Pane, "Info") + " " + d.View.MarkerPosition.IsZero);
				d.Pane.ActivatePane();
				d.Press("btnDistance");
				d.Click(d.At(30, 30));
				Assert.Equal("RangeBearingIH", Shapes(d.Pane, "Interaction"));
				// Deactivating also removes the range-bearing interaction that the distance tool
				// left on the Interaction layer.
				d.Pane.DeactivatePane();
				Assert.Equal("V101 ", d.ViewId + " " + Shapes(d.Pane, "Interaction"));
				d.Pane.ActivatePane();
				// The Dim theme switches both the chart palette and the canvas PPI palette to
				// Night.
				d.Pane.SetTheme(ObdatraTheme.Dim);
				Assert.Equal("Night Night", Charts.ChartPalette + " " + d.Canvas.PPI.Palette);
				d.Pane.SetTheme(ObdatraTheme.Bright);
				d.Key(Keys.Left);
				d.Pane.ShowBoat();
				Assert.True(d.Canvas.ShowBoat);
				d.Press("btnChartSettings");
				d.Key(Keys.Left);
				// An MOB notification returns the pane to V101 and turns ShowBoat on, even from
				// the settings panel.
				d.Pane.NotifyMOB();
				Assert.Equal("V101 On", d.ViewId + " " + Text(d, "btnShowBoat"));
				selection.Select(id, Guid.Empty, Guid.Empty);
				// An event-mark notification clears the route selection set just before it.
				d.Pane.NotifyEventMark();
				Assert.Equal(Guid.Empty, selection.SelectedRoute);
			}
		}
	}
}
