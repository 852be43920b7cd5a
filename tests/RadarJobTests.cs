/*
 * Tests radar-overlay settings, MARPA targets and AIS lists through a ChartDriver. Start puts the
 * radar in standby at factory settings, deletes all radar targets and sets the Ch.Unshared overlay
 * off, MARPA display on and opacity to 50 before creating the driver. It also sets or clears the
 * GPS fix, and Dispose clears the fix again after each test. RadarSettings reaches the radar
 * settings panel by turning the overlay on and accepting the "Radar to On" prompt. Helpers read
 * key captions and states, press keys by caption, and collect the TargetSymbols on the RadarLayer.
 */
using System;
using System.IO;
using System.Linq;
using Torrimex.Obdatra.Applications.AbstractChart;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.Common.UnitConversion.Constants;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.SharedLocalModules.AIS;
using Xunit;

namespace Torrimex.Obdatra.Tests
{
    public class RadarJobTests : IDisposable
    {
        /// <summary>
        /// Radar and voyage state live in SharedModuleManager singletons, which is why Start resets
        /// them before every driver is created.
        /// </summary>
        private static RadarHandler Radar { get { return SharedModuleManager.RadarHandler; } }

        private static ChartDriver Start(bool fix)
        {
            Radar.Status = RadarStatusEnum.StandBy;
            Radar.ResetToTheFactoryDefaultSetting();
            SharedModuleManager.RadarTargetHandler.DeleteAllTargets();
            IChartSettings settings = SharedModuleManager.ChartHandler.Settings("Ch.Unshared");
            settings.RadarOverlay = false;
            settings.ShowMarpaTargets = true;
            settings.RadarOpacity = 50;
            Fix(fix);
            return new ChartDriver();
        }

        /// <summary>
        /// With on true, it replays the first two sentences of Voyage.nmea from the test output
        /// folder through a new reader. With on false, it forces the position, ground and
        /// heading-sensor fields to false instead.
        /// </summary>
        private static void Fix(bool on)
        {
            VoyageHandler voyage = SharedModuleManager.VoyageHandler;
            NMEAReader gps = new NMEAReader(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Voyage.nmea"));
            for (int i = 0; on && i < 2; i++)
                gps.ReplayNext(voyage);
            foreach (string field in on ? new string[0] : new[] { "_PositionValid", "_HasGround", "_HasHeadingSensor" })
                ChartDriver.SetField(voyage, field, false);
        }

        /// <summary>
        /// xUnit disposes each test's instance, so the fix cleared here does not carry into the
        /// next test.
        /// </summary>
        public void Dispose()
        {
            Fix(false);
        }

        /// <summary>Presses keys of an open slider or up/down key.</summary>
        private static void Keys(ChartDriver d, params string[] captions)
        {
            // First throws InvalidOperationException when no key on the current panel has the
            // caption.
            foreach (string caption in captions)
                d.Menu.CurrentPanel.Controls.OfType<MultiButton>().First(k => k.Text == caption).PerformClick();
        }

        private static string Text(ChartDriver d, string name)
        {
            return d.Pane.ApplicationMenu.GetButton(name).AdditionalButtonText;
        }

        private static ButtonState State(ChartDriver d, string name)
        {
            return d.Pane.ApplicationMenu.GetButton(name).State;
        }

        private static TargetSymbol[] Targets(ChartDriver d)
        {
            return d.Canvas.GetLayer("RadarLayer").FindAll().OfType<TargetSymbol>().ToArray();
        }

        private static ChartDriver RadarSettings()
        {
            ChartDriver d = Start(true);
            d.Press("btnOverlays");
            d.Press("btnRadarOverlay");
            Assert.Equal("Radar to On", d.Dialog.DialogTitle);
            d.Answer(true);
            d.Press("btnRadarSettings");
            return d;
        }

        [Fact]
        public void Job23RadarOverlaySettingsAndAdjustment()
        {
            using (ChartDriver d = RadarSettings())
            {
                Assert.Equal("Transmit", Text(d, "btnRadarOnOff"));
                d.Press("btnRadarOpacity");
                // One "-" step from the opacity of 50 set in Start gives 35. Cancel on the
                // sea-clutter slider below leaves STC sea at 50%.
                Keys(d, "-", "Ok");
                Assert.Equal(35, d.Canvas.Settings.RadarOpacity);

                d.Press("btnGoToAdjustRadarPanel");
                d.Press("btnGain");
                Keys(d, "+", "Ok");
                d.Press("btnSeaClutter");
                Keys(d, "-", "Cancel");
                Assert.Equal(Conversion.PercentageToByte(50), Radar.STCSeaValue);
                d.Choose("btnSeaClutterMode", "Auto Harbor");
                d.Press("btnFTCLevel");
                // Three "+" steps on FTC end at 15%, and one "+" on gain ends at 55%, as the
                // captions checked after btnReturn show.
                Keys(d, "+", "+", "+", "Ok");

                d.Press("btnInstallation");
                d.Press("btnBearingAlignment");
                Keys(d, "+1°", "Ok");
                Assert.Equal("1°", Text(d, "btnBearingAlignment"));
                d.Press("btnRangeOffset");
                Keys(d, "Up", "Ok");
                Assert.Equal("1", Text(d, "btnRangeOffset"));
                d.Press("btnReturn");
                Assert.Equal("55%", Text(d, "btnGain"));
                Assert.Equal("15%", Text(d, "btnFTCLevel"));
                Assert.Equal("Auto Harbor", Text(d, "btnSeaClutterMode"));
                // Values set directly on the radar handler also reach the key captions: 70% for
                // gain and 40% for FTC.
                Radar.SetGain(4, Conversion.PercentageToByte(70));
                Assert.Equal("70%", Text(d, "btnGain"));
                Radar.STCRainValue = Conversion.PercentageToByte(40);
                Assert.Equal("40%", Text(d, "btnFTCLevel"));
                d.Press("btnInstallation");
                d.Press("btnRestoreFactoryDefaults");
                Assert.Equal("0°", Text(d, "btnBearingAlignment"));
                Assert.Equal("Auto", Text(d, "btnGain"));

                d.Press("btnReturn");
                d.Press("btnReturn");
                // Standby disables the adjust panel and deactivates the overlay. Refusing the Off
                // prompt keeps Standby, and accepting it turns the radar Off.
                d.Choose("btnRadarOnOff", "StandBy");
                Assert.Equal(ButtonState.Disabled, State(d, "btnGoToAdjustRadarPanel"));
                Assert.False(d.Canvas.RadarOverlayActive);
                d.Choose("btnRadarOnOff", "Off");
                d.Answer(false);
                Assert.Equal("Standby", Text(d, "btnRadarOnOff"));
                d.Choose("btnRadarOnOff", "Off");
                d.Answer(true);
                Assert.Equal(RadarStatusEnum.Off, Radar.Status);
                d.Choose("btnRadarOnOff", "Transmit");
                Assert.True(d.Canvas.RadarOverlayActive);
            }
        }

        [Fact]
        public void OverlayRefusedOrWithoutHeading()
        {
            // Start(false) clears the fix and heading, so once the radar transmits, turning the
            // overlay on raises "No heading".
            using (ChartDriver d = Start(false))
            {
                d.Press("btnOverlays");
                d.Press("btnRadarOverlay");
                d.Answer(false);
                Assert.False(d.Canvas.RadarOverlayActive);
                d.Press("btnRadarOverlay");
                Radar.Status = RadarStatusEnum.Transmit;
                d.Press("btnRadarOverlay");
                Assert.Equal("No heading", d.Dialog.DialogTitle);
            }
        }

        [Fact]
        public void Job24MarpaTargets()
        {
            using (ChartDriver d = Start(true))
            {
                // Without the radar settings panel, the acquire and monitor keys lead to V127 and
                // V125.
                d.Press("btnGoToAcquireTargetPanel");
                Assert.Equal("V127", d.ViewId);
                d.Press("btnReturn", "btnGoToMonitorTargetsPanel");
                Assert.Equal("V125", d.ViewId);
            }
            using (ChartDriver d = RadarSettings())
            {
                Assert.Equal("On", Text(d, "btnDisplayMARPATargets"));
                d.Press("btnAcquireMARPATarget");
                Assert.Equal("V127", d.ViewId);
                d.Choose("btnTargetType", "Storm Centre");
                // The second click on the same point adds no new target, so three clicks give 2
                // targets.
                d.Click(d.At(50, 50));
                d.Click(d.At(50, 50));
                d.Click(d.At(-50, 50));
                Assert.Equal(2, Targets(d).Length);
                d.Press("btnReturn");

                // Hiding MARPA targets removes their symbols and disables the cancel key, and
                // showing them again brings both back.
                d.Press("btnDisplayMARPATargets");
                Assert.Empty(Targets(d));
                Assert.Equal(ButtonState.Disabled, State(d, "btnCancelMARPATarget"));
                d.Press("btnDisplayMARPATargets");
                Assert.Equal(2, Targets(d).Length);

                d.Press("btnCancelMARPATarget");
                // Cancel followed by a click on the target at (50, 50) removes it, leaving the one
                // at (-50, 50).
                d.Click(d.At(50, 50));
                Assert.Single(Targets(d));
                d.Press("btnShowMARPAData");
                d.Click(d.At(-50, 50));
                TargetSymbol target = Targets(d)[0];
                Assert.True(target.ShowDetails);
                d.Press("btnShowCPAGraphic");
                Assert.True(target.ShowCPA);
                d.Press("btnHideMARPAData");
                Assert.False(target.ShowDetails);
                d.Press("btnCancelMARPATarget");
                d.Press("btnCancelAllTargets");
                Assert.Empty(Targets(d));
            }
        }

        /// <summary>
        /// Passes only when no dialog is open and the ship's screen point equals the canvas centre.
        /// </summary>
        private static void Centred(ChartDriver d, string mmsi)
        {
            Assert.Null(d.Dialog);
            Assert.Equal(d.ToScreen(SharedModuleManager.AISHandler.Find(mmsi).Position.Value), d.ToScreen(d.Canvas.Center));
        }

        [Fact]
        public void Job25AisShipsAndSafetyMessages()
        {
            // Runs without a GPS fix, from Start(false).
            using (ChartDriver d = Start(false))
            {
                AISHandler ais = SharedModuleManager.AISHandler;
                ais.ClearMessages();
                AISReceiver.Start();
                AISRemoteShipInfo ship = ais.Find("366772990");
                d.Canvas.Center = ship.Position.Value;
                d.Click(ship.Position.Value);
                Assert.Equal("V1E", d.ViewId);
                d.Press("btnAISDetails");
                d.Press("btnTrackingHistoryOn");
                // One position update of the tracked ship adds exactly one history entry, which
                // the clear key then removes.
                ais.Update(new AISRemoteShipInfo(ship.ID, ship.Name, d.At(20, 20), ship.Course, ship.Speed));
                Assert.Single(ship.History);
                d.Press("btnClearTrackingHistory");
                Assert.Empty(ship.History);
                d.Press("btnReturn");

                d.Press("btnAISList");
                Assert.Equal(4, ((NavScrollingGridDialog)d.Dialog).GridCurrentSelectedRowIndex);
                d.Choose("btnSortBy", "MMSI");
                Assert.Equal("338245100", d.Column(1)[0]);
                // "999000111" sorts after every other MMSI, so the new ship shows last in the name
                // column.
                ais.Update(new AISRemoteShipInfo("999000111", "LATE", d.At(40, 40), ship.Course, ship.Speed));
                Assert.Equal("LATE", d.Column(0).Last());
                ((NavScrollingGridDialog)d.Dialog).GridClickRow(1);
                d.Press("btnFindOnChart");
                Centred(d, "338245100");

                d.Press("btnAISMessagesList");
                d.Choose("btnSortBy", "Source");
                Assert.Equal(new[] { "3669990", "366772990", "477123400" }, d.Column(1));
                // Sources sort by number: 366709770 lands at index 1, after 3669990 and before
                // 366772990, whereas a text sort would put it first.
                ais.AddMessage(new AISSafetyMessage(366709770, DateTime.UtcNow, "LATE"));
                Assert.Equal("366709770", d.Column(1)[1]);
                ((NavScrollingGridDialog)d.Dialog).GridClickRow(2);
                d.Press("btnDetails");
                Assert.Equal("_dialogAISMsgDetails", d.Dialog.Key);
                d.Press("btnReturn");
                d.Press("btnFindOnChart");
                Centred(d, "366709770");
                d.Press("btnAISMessagesList");
                // Clear empties the message list, so the name column has no entries.
                d.Press("btnClear");
                Assert.Empty(d.Column(0));
            }
        }
    }
}
