/*
 * Checks that the soft-key menus built by MenuController call the right entries of
 * ChartController's delegate lists. ControllerDelegates reads a list by reflection from a
 * ChartController that was never constructed. Recording swaps each entry for a delegate of the
 * same type that logs its list index and its value, and Build passes the list to GetMenu, so a key
 * press appears in the log as "index=value". The remaining tests inspect the built menus: slider
 * subpanels, SetValue, button lookup, setting IDs, and whether some key reaches every delegate
 * position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Torrimex.Obdatra.Applications.AbstractChart;
using Torrimex.Obdatra.Applications.Chart;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.SharedLocalModules.AIS;
using Torrimex.Obdatra.UI;
using Xunit;

namespace Torrimex.Obdatra.Tests
{
    public class MenuTests
    {
        /// <summary>The controller's own delegate list (the controller is not constructed; the lists only wrap its methods).</summary>
        private static ArrayList ControllerDelegates(string method)
        {
            // GetUninitializedObject runs no constructor, so the list method must not depend on
            // fields set there; only method references are taken.
            object controller = FormatterServices.GetUninitializedObject(typeof(ChartController));
            MethodInfo get = typeof(ChartController).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance);
            return (ArrayList)get.Invoke(controller, null);
        }

        /// <summary>Delegates of the list's types that log "position=DomainData", "position=value" or "position".</summary>
        private static ArrayList Recording(ArrayList real, List<string> log)
        {
            ArrayList list = new ArrayList();
            for (int i = 0; i < real.Count; i++)
            {
                // Copied on each pass so that each lambda logs its own index, not the loop's final
                // value.
                int at = i;
                Type type = real[i].GetType();
                // Multi-changed handlers log DomainData, value-changed handlers log NewValue, and
                // any other type logs only the index.
                Delegate record = type == typeof(MultiChangedEventHandler) ? new MultiChangedEventHandler((s, e) => log.Add(at + "=" + e.EventTemplate.DomainData))
                    : type == typeof(ValueChangedEventHandler) ? (Delegate)new ValueChangedEventHandler((s, e) => log.Add(at + "=" + e.NewValue))
                    : new EventHandler((s, e) => log.Add(at.ToString()));
                // Re-created with the original entry's exact delegate type, so the list holds the
                // same types as the real one.
                list.Add(Delegate.CreateDelegate(type, record.Target, record.Method));
            }
            return list;
        }

        private static SoftKeyMenu Build(string menu, ArrayList delegates)
        {
            MenuController controller = new MenuController();
            // "Chart" uses the application-menu overload; any other name is parsed as an
            // ApplicationDialogMenu value and built with the extra "_dialog" argument.
            if (menu == "Chart")
                return controller.GetMenu(ApplicationMenu.Chart, delegates);
            return controller.GetMenu((ApplicationDialogMenu)Enum.Parse(typeof(ApplicationDialogMenu), menu), delegates, "_dialog");
        }

        private static SoftKeyMenu ChartMenu(List<string> log)
        {
            return Build("Chart", Recording(ControllerDelegates("GetApplicationMenuDelegates"), log));
        }

        [Theory]
        [InlineData("MainPanel", "btnGoTo", "press", "2=")]
        [InlineData("MainPanel", "btnShowBoat", "press press", "15=On;15=Off")]
        [InlineData("RadarSettingsPanel", "btnRadarOnOff", "press Transmit", "109;108=Transmit")]
        [InlineData("RadarSettingsPanel", "btnRadarOnOff", "press Cancel", "109")]
        [InlineData("RadarSettingsPanel", "btnRadarOpacity", "press + + - Ok", "115;116=15;116=30;116=15;28=")]
        [InlineData("RadarSettingsPanel", "btnRadarOpacity", "press + Cancel", "115;116=15;117")]
        [InlineData("AdjustRadarPanel", "btnGain", "press + Close", "105;91=5;126")]
        [InlineData("InstallationPanel", "btnBearingAlignment", "press +1° -0.1° Ok", "101;104=UP|10;104=DOWN|1;103")]
        [InlineData("InstallationPanel", "btnRangeOffset", "press Down Cancel", "121;124=DOWN|1;122")]
        public void KeyEventsCallTheHandlerAtTheirPosition(string panel, string button, string presses, string expected)
        {
            List<string> log = new List<string>();
            SoftKeyMenu menu = ChartMenu(log);
            menu.SetCurrentPanel(panel);
            MultiButton key = menu.GetButton(panel, button);

            // "press" clicks the key itself; every other word clicks the single other button on
            // the current panel with that text, and Single fails if there is none or more than
            // one.
            foreach (string press in presses.Split(' '))
            {
                MultiButton target = press == "press" ? key
                    : menu.CurrentPanel.Controls.OfType<MultiButton>().Single(b => b.Text == press && b != key);
                target.PerformClick();
            }

            Assert.Equal(expected, string.Join(";", log));
            // Every sequence must end with the subpanel closed and the original key still found by
            // its name.
            Assert.False(menu.HasSubpanel);
            Assert.Same(key, menu.GetButton(button));
        }

        [Fact]
        public void SliderCancelShowsTheValueFromBeforeAndDisabledKeysIgnorePresses()
        {
            List<string> log = new List<string>();
            SoftKeyMenu menu = ChartMenu(log);
            menu.SetCurrentPanel("AdjustRadarPanel");
            MultiButton gain = menu.GetButton("btnGain");
            // The slider starts at 40 with matching text; "+" steps it by 5 to 45%, and Cancel
            // must restore both the value and the text.
            gain.SliderValue = 40;
            gain.AdditionalButtonText = "40%";

            gain.PerformClick();
            Assert.True(menu.HasSubpanel);
            menu.CurrentPanel.Controls.OfType<MultiButton>().Single(b => b.Text == "+").PerformClick();
            Assert.Equal("45%", gain.AdditionalButtonText);
            menu.CurrentPanel.Controls.OfType<MultiButton>().Single(b => b.Text == "Cancel").PerformClick();
            Assert.Equal(40f, gain.SliderValue);
            Assert.Equal("40%", gain.AdditionalButtonText);

            log.Clear();
            // A disabled key and an inactive return key both ignore clicks: nothing is logged and
            // no subpanel opens.
            gain.State = Torrimex.Obdatra.ButtonState.Disabled;
            gain.PerformClick();
            menu.GetButton("btnReturn").State = Torrimex.Obdatra.ButtonState.Inactive;
            menu.GetButton("btnReturn").PerformClick();
            Assert.Empty(log);
            Assert.False(menu.HasSubpanel);
        }

        [Theory]
        [InlineData("btnSeaClutterMode", "range rider", 3, "Range Rider")]
        [InlineData("btnSeaClutterMode", "12°", 0, "12°")]
        [InlineData("btnGain", "50%", -1, "50%")]
        public void SetValueSelectsTheChildWithThatDataInAnyCaseOrShowsTheValue(string button, string value, int child, string shown)
        {
            SoftKeyMenu menu = ChartMenu(new List<string>());
            MultiButton key = menu.GetButton("AdjustRadarPanel", button);
            MultiButton.SetValue(key, value);
            // A null key must be accepted without throwing.
            MultiButton.SetValue(null, value);

            Assert.Equal(child, key.CurrentSelectedChildIndex);
            Assert.Equal(shown, key.AdditionalButtonText);
        }

        [Fact]
        public void LookupSearchesTheCurrentPanelFirst()
        {
            SoftKeyMenu menu = ChartMenu(new List<string>());

            // With EditRoutePanel current, the unqualified lookup returns that panel's
            // btnSnapWaypoints; from MainPanel it returns CreateRoutePanel's copy.
            menu.SetCurrentPanel("EditRoutePanel");
            Assert.Same(menu.GetButton("EditRoutePanel", "btnSnapWaypoints"), menu.GetButton("btnSnapWaypoints"));
            Assert.NotSame(menu.GetButton("CreateRoutePanel", "btnSnapWaypoints"), menu.GetButton("btnSnapWaypoints"));

            menu.SetCurrentPanel("MainPanel");
            Assert.Same(menu.GetButton("CreateRoutePanel", "btnSnapWaypoints"), menu.GetButton("btnSnapWaypoints"));
            Assert.IsType<Label>(menu.GetControl("lblRangeText"));
            // Unknown button or panel names give null rather than an exception.
            Assert.Null(menu.GetButton("btnNoSuchKey"));
            Assert.Null(menu.GetButton("NoSuchPanel", "btnGoTo"));
        }

        [Fact]
        public void GetButtonsBySettingIDMatchesTheSettingIDs()
        {
            // The argument is a regular expression whose escaped dot matches a literal dot;
            // results come in menu order and repeat names found on several panels.
            MultiButton[] found = ChartMenu(new List<string>()).GetButtonsBySettingID(@"WaypointEditMode\.");

            Assert.Equal("btnAddPoints btnMovePoints btnAddPoints btnAddAfter btnInsertPoints btnDeletePoints btnMovePoints",
                string.Join(" ", found.Select(b => b.Name)));
        }

        /// <summary>Handlers Enum.Parse the DomainData; ChartPaneForm matches SettingIDs to IChartSettings members.</summary>
        [Fact]
        public void SettingKeysNameChartSettingsAndChildrenNameEveryEnumValue()
        {
            // "." matches any key whose SettingID is non-empty.
            foreach (MultiButton key in ChartMenu(new List<string>()).GetButtonsBySettingID("."))
            {
                // Two-part IDs must name a WaypointEditMode value after the dot; other IDs name an
                // IChartSettings property, and if that property is an enum the key's children must
                // cover exactly its names.
                string[] id = key.SettingID.Split('.');
                if (id.Length == 2)
                    Assert.True(Enum.IsDefined(typeof(WaypointEditMode), id[1]), key.SettingID);
                else if (typeof(IChartSettings).GetProperty(id[0]).PropertyType.IsEnum)
                    AssertChildrenNameAll(typeof(IChartSettings).GetProperty(id[0]).PropertyType, key);
            }
            AssertChildrenNameAll(typeof(AISDataSort), Build("DialogAISList", ControllerDelegates("GetAISListMenuDelegates")).GetButton("btnSortBy"));
            AssertChildrenNameAll(typeof(AISMessageSort), Build("DialogAISMessagesList", ControllerDelegates("GetAISMessagesListMenuDelegates")).GetButton("btnSortBy"));
        }

        private static void AssertChildrenNameAll(Type enumType, MultiButton key)
        {
            // Both sides are sorted, so only the set of names matters and not their order; a
            // duplicate or a missing name still fails.
            Assert.Equal(string.Join(" ", Enum.GetNames(enumType).OrderBy(n => n)),
                string.Join(" ", key.GetChildren().Cast<MultiButton>().Select(c => c.DomainData).OrderBy(n => n)));
        }

        /// <summary>Fails when the menu definitions drift from the controller's delegate lists.</summary>
        [Theory]
        [InlineData("Chart", "GetApplicationMenuDelegates")]
        [InlineData("DialogPositionInput", "GetPositionInputDelegates")]
        [InlineData("dlgApplicationDialogTideInfo", "GetTideInfoMenuDelegates")]
        [InlineData("dlgApplicationDialogAISDetails", "GetAISDetailsMenuDelegates")]
        [InlineData("dlgApplicationDialogAISMsgDetails", "GetAISMsgDetailsMenuDelegates")]
        [InlineData("dlgApplicationDialogObjectInfo", "GetObjectInfoMenuDelegates")]
        [InlineData("dlgApplicationDialogPhotos", "GetReturnPhotosDelegates")]
        [InlineData("dlgApplicationDialogRouteDetails", "GetRouteDetailsMenuDelegates")]
        [InlineData("dlgApplicationDialogSelectWaypoint", "GetSelectWaypointMenuDelegates")]
        [InlineData("dlgApplicationDialogSelectRoute", "GetSelectRouteMenuDelegates")]
        [InlineData("dlgApplicationDialogChartOverlays", "GetChartOverlaysMenuDelegates")]
        [InlineData("dlgApplicationDialogRouteLibrary", "GetRouteLibraryMenuDelegates")]
        [InlineData("dlgApplicationDialogTrackLibrary", "GetTrackLibraryMenuDelegates")]
        [InlineData("DialogAISList", "GetAISListMenuDelegates")]
        [InlineData("DialogAISMessagesList", "GetAISMessagesListMenuDelegates")]
        [InlineData("dlgApplicationDialogWaypointDetail", "GetWaypointDetailsMenuDelegates")]
        [InlineData("dlgApplicationDialogWaypointLibrary", "GetWaypointLibraryMenuDelegates")]
        public void EveryDelegatePositionIsBoundToAKey(string menuName, string delegatesMethod)
        {
            ArrayList delegates = ControllerDelegates(delegatesMethod);
            SoftKeyMenu menu = Build(menuName, delegates);

            List<Delegate> bound = new List<Delegate>();
            // Gathers every delegate held in any private field of the menu's direct MultiButton
            // controls, splitting multicast delegates into their single entries.
            foreach (MultiButton key in menu.Controls.OfType<MultiButton>())
                foreach (FieldInfo field in typeof(MultiButton).GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
                    if (field.GetValue(key) is Delegate)
                        bound.AddRange(((Delegate)field.GetValue(key)).GetInvocationList());

            string[] handlers = bound.Select(Handler).ToArray();
            // Positions whose handler is DummyDelegate0 are exempt; any other position whose
            // method name appears among no key's handlers is reported by its index.
            int[] unbound = Enumerable.Range(0, delegates.Count)
                .Where(i => Handler((Delegate)delegates[i]) != "DummyDelegate0" && !handlers.Contains(Handler((Delegate)delegates[i]))).ToArray();
            Assert.Empty(unbound);
        }

        /// <summary>The controller's method behind a delegate of the list (inside its offline wrapper).</summary>
        private static string Handler(Delegate d)
        {
            // If the delegate's target has a private _Handler field, the wrapped delegate's method
            // name is used; otherwise the delegate's own method name is used.
            FieldInfo inner = d.Target == null ? null : d.Target.GetType().GetField("_Handler", BindingFlags.NonPublic | BindingFlags.Instance);
            return inner == null ? d.Method.Name : ((Delegate)inner.GetValue(d.Target)).Method.Name;
        }
    }
}
