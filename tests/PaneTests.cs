/*
 * Unit tests for three building blocks: the dialog stack of PaneBaseControl, the view stack kept
 * by an AbstractUIMediator, and the rows and selection of NavScrollingGridDialog. StackViewHandler
 * is a list-backed IViewHandler whose last entries are the current view and interaction handler,
 * so tests can read exactly what the mediator pushed and popped. TestMediator registers views V1
 * to V4, with panels Panel1 to Panel4, and a view VH whose creator records the view handler it was
 * given. Dialog tests host the pane on a shown Form, since a WinForms control only reports Visible
 * when its parents are shown. Grid tests build a small three-row grid with or without a header.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Torrimex.Obdatra.Applications.Common;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.UICanvas;
using Xunit;

namespace Torrimex.Obdatra.Tests
{
    public class PaneTests
    {
        /// <summary>
        /// Views and Handlers are parallel lists: Push and Pop always change both, so index i of
        /// each belongs to the same level. Pop on an empty stack throws from RemoveAt(-1).
        /// </summary>
        private sealed class StackViewHandler : IViewHandler
        {
            public readonly List<ViewDef> Views = new List<ViewDef>();
            public readonly List<InteractionHandler> Handlers = new List<InteractionHandler>();

            /// <summary>
            /// The mediator tests never draw, so no canvas is supplied.
            /// </summary>
            public Canvas Canvas { get { return null; } }
            public ViewDef CurrentView { get { return Views.Count == 0 ? null : Views[Views.Count - 1]; } }
            public InteractionHandler CurrentInteractionHandler { get { return Handlers.Count == 0 ? null : Handlers[Handlers.Count - 1]; } }
            public int Depth { get { return Views.Count; } }
            public void SetMenuMode(bool menuMode) { }

            public void Push(ViewDef view, InteractionHandler handler)
            {
                Views.Add(view);
                Handlers.Add(handler);
            }

            public void Pop()
            {
                Views.RemoveAt(Views.Count - 1);
                Handlers.RemoveAt(Handlers.Count - 1);
            }
        }

        private sealed class TestMediator : AbstractUIMediator
        {
            /// <summary>
            /// One stack shared by every pane, because the ViewHandler override returns it whatever
            /// pane is passed.
            /// </summary>
            public readonly StackViewHandler Handler = new StackViewHandler();
            public IViewHandler CreatedFor;

            public TestMediator()
            {
                // Registers V1 to V4 with panels Panel1 to Panel4, so a test can derive the
                // expected panel from the view name's digit.
                for (int i = 1; i <= 4; i++)
                    Add(new ViewDef("V" + i, "Panel" + i));
                // VH is the only view with a creator, so pushing it is the only way an interaction
                // handler reaches the stack.
                Add(new ViewDef("VH", "PanelH", Create));
            }

            /// <summary>
            /// Records the view handler it was given, so a test can check that it is the mediator's
            /// stack.
            /// </summary>
            private InteractionHandler Create(IViewHandler vh)
            {
                CreatedFor = vh;
                return new InteractionHandler();
            }

            protected override IViewHandler ViewHandler(PaneBaseControl form)
            {
                return Handler;
            }
        }

        /// <summary>
        /// Returns the host through the out parameter so the caller can dispose it with using.
        /// Showing the form lets the dialogs' Visible values reflect their own state.
        /// </summary>
        private static PaneBaseControl ShownPane(out Form host)
        {
            PaneBaseControl pane = new PaneBaseControl();
            pane.Dock = DockStyle.Fill;
            host = new Form();
            host.Controls.Add(pane);
            host.Show();
            return pane;
        }

        /// <summary>
        /// Each dialog gets its own empty SoftKeyMenu. Registering an existing key again replaces
        /// and disposes the earlier dialog, as a later test shows.
        /// </summary>
        private static NavDialog Register(PaneBaseControl pane, string key)
        {
            NavDialog dialog = new NavDialog(key);
            dialog.DialogMenu = new SoftKeyMenu();
            pane.RegisterDialog(dialog);
            return dialog;
        }

        [Fact]
        public void DialogStack_TopIsTheOnlyVisibleOne_AndClosingShowsTheOneBelow()
        {
            Form host;
            PaneBaseControl pane = ShownPane(out host);
            using (host)
            {
                NavDialog a = Register(pane, "a");
                NavDialog b = Register(pane, "b");
                Register(pane, "c");

                pane.OpenDialog("a");
                pane.OpenDialog("b");
                Assert.Same(b, pane.TopDialog);
                Assert.True(b.Visible);
                Assert.False(a.Visible);
                Assert.True(pane.IsDialogOnStack("a"));
                Assert.False(pane.IsDialogOnTop("a"));
                Assert.False(pane.IsDialogOnStack("c"));

                // Opening "a" while it is already on the stack moves it to the top instead of
                // adding it. The stack goes from a,b to b,a and the count stays 2.
                pane.OpenDialog("a");
                Assert.Equal(2, pane.OpenDialogCount);
                Assert.True(pane.IsDialogOnTop("a"));
                Assert.False(b.Visible);

                pane.CloseDialog();
                Assert.Same(b, pane.TopDialog);
                Assert.True(b.Visible);
                Assert.False(a.Visible);

                pane.CloseDialog();
                Assert.False(pane.HasOpenDialogs);
                Assert.False(b.Visible);
                // Closing with no dialogs open does nothing and leaves the count at 0.
                pane.CloseDialog();
                Assert.Equal(0, pane.OpenDialogCount);
            }
        }

        [Theory]
        [InlineData(true, 0)]
        [InlineData(false, 1)]
        public void CloseDialog_LastClosesAll_ElseOnlyTheTop(bool last, int left)
        {
            Form host;
            PaneBaseControl pane = ShownPane(out host);
            using (host)
            {
                NavDialog a = Register(pane, "a");
                Register(pane, "b");
                pane.OpenDialog("a");
                pane.OpenDialog("b");

                // With last true, every dialog closes and none is left. Otherwise only b closes,
                // leaving 1 and making a visible again.
                pane.CloseDialog(last);

                Assert.Equal(left, pane.OpenDialogCount);
                Assert.Equal(!last, a.Visible);
            }
        }

        [Fact]
        public void CloseAllDialogs_EmptiesTheStack_AndRegisteringAKeyAgainReplacesTheDialog()
        {
            Form host;
            PaneBaseControl pane = ShownPane(out host);
            using (host)
            {
                NavDialog a = Register(pane, "a");
                Register(pane, "b");
                pane.OpenDialog("a");
                pane.OpenDialog("b");
                pane.CloseAllDialogs();
                Assert.False(pane.HasOpenDialogs);
                Assert.Null(pane.TopDialog);

                NavDialog a2 = Register(pane, "a");
                Assert.True(a.IsDisposed);
                Assert.Same(a2, pane.GetNavDialog("a"));
                Assert.Null(pane.GetNavDialog("unknown"));
            }
        }

        [Theory]
        [InlineData(2, "V2")]
        [InlineData(-1, "V1")]
        public void Pop_GoesBackLevels_ButNeverBelowTheBaseView(int levels, string top)
        {
            TestMediator mediator = new TestMediator();
            PaneBaseControl pane = new PaneBaseControl();
            pane.ApplicationMenu = new SoftKeyMenu();
            // The stack is V1 (base), V2, V3, V4. Popping 2 levels leaves V2 on top, and -1 drops
            // back to the base V1. The menu panel follows the top view either way.
            mediator.PushBase(pane, "V1");
            mediator.Push(pane, "V2");
            mediator.Push(pane, "V3");
            mediator.Push(pane, "V4");

            mediator.Pop(pane, levels);

            Assert.Equal(top, mediator.Handler.CurrentView.Name);
            Assert.Equal("Panel" + top.Substring(1), pane.ApplicationMenu.CurrentPanel.Name);
        }

        [Fact]
        public void PushBase_ClearsTheViews_AndReplaceSwapsOnlyTheTop()
        {
            TestMediator mediator = new TestMediator();
            PaneBaseControl pane = new PaneBaseControl();
            mediator.PushBase(pane, "V1");
            mediator.Push(pane, "V2");
            // PushBase clears the stack, so V1 pushed again leaves a depth of 1, not 3.
            mediator.PushBase(pane, "V1");
            Assert.Equal(1, mediator.Handler.Depth);

            // With only the base on the stack, Replace adds V2 above it instead of swapping out
            // V1. The next Replace swaps V2 for V3, giving V1,V3.
            mediator.Replace(pane, "V2", false);
            Assert.Equal(new[] { "V1", "V2" }, mediator.Handler.Views.ConvertAll(v => v.Name));

            mediator.Replace(pane, "V3", false);
            Assert.Equal(new[] { "V1", "V3" }, mediator.Handler.Views.ConvertAll(v => v.Name));

            // The menu is only attached now, so the earlier calls ran without one. DisplayTop then
            // shows Panel3 for the top view V3.
            pane.ApplicationMenu = new SoftKeyMenu();
            mediator.DisplayTop(pane);
            Assert.Equal("Panel3", pane.ApplicationMenu.CurrentPanel.Name);
        }

        [Fact]
        public void Push_GivesTheViewTheHandlerItsCreatorMakesForTheViewHandler()
        {
            TestMediator mediator = new TestMediator();
            PaneBaseControl pane = new PaneBaseControl();
            mediator.PushBase(pane, "V1");
            // V1 has no creator, so the base level holds no interaction handler.
            Assert.Null(mediator.Handler.CurrentInteractionHandler);

            mediator.Push(pane, "VH");

            Assert.Same(mediator.Handler, mediator.CreatedFor);
            Assert.NotNull(mediator.Handler.CurrentInteractionHandler);
        }

        private static NavScrollingGridDialog Grid(bool header)
        {
            NavScrollingGridDialog grid = new NavScrollingGridDialog("grid");
            // Two columns per row. The optional header row takes index 0, so data rows start at 1
            // with a header and at 0 without.
            grid.GridInitialise(2, 20);
            if (header)
                grid.GridAddHeaderRow("row0", new[] { "Name", "Show" });
            grid.BeginAdd();
            foreach (string code in new[] { "a", "b", "c" })
                grid.GridAddRow(code, new[] { code.ToUpper(), "Yes" });
            grid.EndAdd(-1);
            return grid;
        }

        [Theory]
        [InlineData(true, 2)]
        [InlineData(false, 1)]
        public void Grid_RowsCountBelowTheHeader_AndSelectionIsSingle(bool header, int rowOfB)
        {
            // RowCount counts only data rows, so it is 3 in both cases. The row index, however,
            // includes the header: B is at 2 with a header and at 1 without.
            NavScrollingGridDialog grid = Grid(header);
            Assert.Equal(3, grid.RowCount);
            Assert.Equal(-1, grid.GridCurrentSelectedRowIndex);
            Assert.Equal("B", grid.GridGetCellText(rowOfB, 0));

            grid.SetRowSelected(rowOfB, true, true);
            // Selecting c after b leaves only c selected, so at most one row is ever selected.
            grid.SetRowSelected(rowOfB + 1, true, true);
            Assert.Equal(new[] { "c" }, grid.GridSelectedRowCodes());
            Assert.Equal(rowOfB + 1, grid.GridCurrentSelectedRowIndex);

            // Index -1 with false clears the selection.
            grid.SetRowSelected(-1, false, false);
            Assert.Empty(grid.GridSelectedRowCodes());
        }

        [Fact]
        public void Grid_ClickTogglesAndReportsTheRow()
        {
            NavScrollingGridDialog grid = Grid(true);
            List<GridRowSelectedEventArgs> clicks = new List<GridRowSelectedEventArgs>();
            grid.GridRowSelected += delegate(object sender, GridRowSelectedEventArgs e) { clicks.Add(e); };

            // Clicking the header row raises no event. Clicking row 1 twice toggles it, so the
            // second event reports Selected false for code "a" at index 1.
            grid.GridClickRow(0);
            Assert.Empty(clicks);

            grid.GridClickRow(1);
            grid.GridClickRow(1);
            Assert.Equal(2, clicks.Count);
            Assert.True(clicks[0].Selected);
            Assert.False(clicks[1].Selected);
            Assert.Equal("a", clicks[1].SelectedRowCode);
            Assert.Equal(1, clicks[1].SelectedRowIndex);

            // With its last argument false, selecting b raised no event here.
            grid.SetRowSelected(2, true, false);
            Assert.Empty(clicks.FindAll(e => e.SelectedRowCode == "b"));
        }

        [Fact]
        public void Grid_DeletesTheSelectedRow_AndDeleteAllKeepsTheHeader()
        {
            NavScrollingGridDialog grid = Grid(true);
            // Selects b at row 2. After the delete, c moves up to row 2, RowCount drops to 2 and
            // nothing is selected.
            grid.SetRowSelected(2, true, false);

            grid.GridDeleteCurrentSelectedRow();

            Assert.Equal(2, grid.RowCount);
            Assert.Equal("C", grid.GridGetCellText(2, 0));
            Assert.Empty(grid.GridSelectedRowCodes());

            // Deleting all rows removes only the data rows, so the header text stays at row 0.
            grid.GridDeleteAllRows();
            Assert.Equal(0, grid.RowCount);
            Assert.Equal("Name", grid.GridGetCellText(0, 0));
        }
    }
}
