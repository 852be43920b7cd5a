using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Torrimex.Obdatra.Applications.AbstractChart;
using Torrimex.Obdatra.Applications.Chart;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Torrimex.Obdatra.Tests
{
    /// <summary>
    /// Drives a chart pane the way a user does, joined the way the start joins it:
    /// soft keys and dialog keys by name, answers to messages, keys and mouse clicks on the chart.
    /// </summary>
    internal sealed class ChartDriver : IDisposable
    {
        private readonly Form _Window;

        public ChartDriver() : this("Ch.Unshared")
        {
        }

        public ChartDriver(string view)
        {
            // The shared handlers are emptied before the app starts, so the new pane starts with
            // nothing from an earlier test.
            ClearData();
            App = new ChartApp();
            App.Initialise();
            // The cast fails if the view does not open a chart pane.
            Pane = (ChartPaneForm)Program.OpenPane(App, view);
            _Window = new Program.MainWindow(Pane);
            _Window.Show();
            Pane.ActivatePane();
        }

        public ChartApp App { get; }
        public ChartPaneForm Pane { get; }
        public ChartCanvas Canvas { get { return (ChartCanvas)Pane.GetCanvas(); } }
        public ChartViewHandler View { get { return (ChartViewHandler)Canvas.ViewHandler; } }
        public ChartController Controller { get { return (ChartController)Pane.Controller; } }
        public string ViewId { get { return View.CurrentView.Name; } }
        public NavDialog Dialog { get { return Pane.TopDialog; } }

        /// <summary>The soft keys the user sees: the top dialog's, else the pane's.</summary>
        public SoftKeyMenu Menu
        {
            get { return Dialog != null ? Dialog.DialogMenu : Pane.ApplicationMenu; }
        }

        public MultiButton Button(string name)
        {
            MultiButton button = Menu.GetButton(name);
            // Fails with the key's name instead of a null reference further on.
            Assert.True(button != null, "no soft key " + name);
            return button;
        }

        public void Press(params string[] names)
        {
            foreach (string name in names)
                Press(Button(name));
        }

        /// <summary>A press with the mouse: the key takes the focus, then does its work.</summary>
        public static void Press(MultiButton key)
        {
            key.Focus();
            key.PerformClick();
        }

        /// <summary>Picks the child of a key whose value is the given one.</summary>
        public void Choose(string name, string value)
        {
            MultiButton button = Button(name);
            for (int i = 0; i < button.GetChildren().Count; i++)
            {
                // Case is ignored and the first matching child is taken.
                if (string.Equals(button.GetChildAtIndex(i).DomainData, value, StringComparison.OrdinalIgnoreCase))
                {
                    button.SelectChild(i);
                    return;
                }
            }
            Assert.True(false, name + " has no choice " + value);
        }

        /// <summary>Answers the message on top with its first (yes/ok) or second button.</summary>
        public void Answer(bool first)
        {
            Assert.True(Dialog is NavMessageDialog, "no message is shown");
            Press(first ? "btnButton1" : "btnButton2");
        }

        /// <summary>Types into the n-th text box of the top dialog (top to bottom) and leaves it, as a user does.</summary>
        public void Type(int box, string text)
        {
            List<TextBox> boxes = All(Dialog).OfType<TextBox>().Where(b => b.Visible).ToList();
            // Ordered by screen position, so the index counts top to bottom whatever the order of
            // the controls inside the dialog; hidden boxes are left out.
            boxes.Sort((a, b) => a.PointToScreen(Point.Empty).Y.CompareTo(b.PointToScreen(Point.Empty).Y));
            boxes[box].Text = text;
            // Setting Text raises no Leave, so the protected OnLeave is called through reflection
            // to run what leaving the box triggers.
            typeof(Control).GetMethod("OnLeave", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(boxes[box], new object[] { EventArgs.Empty });
        }

        /// <summary>The control and all controls inside it, each before its own.</summary>
        public static IEnumerable<Control> All(Control c)
        {
            // Depth first, each control before its children; this needs a dialog on top, since a
            // null control throws here.
            return new[] { c }.Concat(c.Controls.Cast<Control>().SelectMany(All));
        }

        /// <summary>The first control of the type in the top dialog, or null.</summary>
        public T Find<T>() where T : class
        {
            return All(Dialog).OfType<T>().FirstOrDefault();
        }

        /// <summary>The texts of a column of the top dialog's grid, row by row below the header.</summary>
        public string[] Column(int column)
        {
            // Queued window messages are handled before the grid is read.
            Application.DoEvents();
            NavScrollingGridDialog grid = (NavScrollingGridDialog)Dialog;
            // Rows 1 to RowCount; row 0 is the header.
            return Enumerable.Range(1, grid.RowCount).Select(r => grid.GridGetCellText(r, column)).ToArray();
        }

        public void Key(Keys key)
        {
            Program.HandKey(Pane, key);
        }

        /// <summary>A key pressed on the console: the control holding the keyboard focus gets it first, then its window.</summary>
        public void Send(Keys key)
        {
            Application.DoEvents();
            // The focused window is read from the internal XplatUI class of Mono's Windows Forms.
            IntPtr focus = (IntPtr)System.Type.GetType("System.Windows.Forms.XplatUI, System.Windows.Forms")
                .GetMethod("GetFocus", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            // 0x100 is WM_KEYDOWN, with the key in wParam.
            Message message = Message.Create(focus, 0x100, (IntPtr)key, IntPtr.Zero);
            Control control = Control.FromHandle(focus);
            // Only the key pre-processing runs, which can pass the key up to the parents; with no
            // control owning the focus the key is dropped.
            if (control != null)
                control.PreProcessMessage(ref message);
        }

        public Point ToScreen(GlobePoint pos)
        {
            return Canvas.GetContext().ToDev(pos);
        }

        public void Click(GlobePoint pos)
        {
            Click(ToScreen(pos));
        }

        public void Click(Point p)
        {
            // The pointer arrives at the point before the press, as with a real mouse.
            Mouse("OnMouseMove", p, MouseButtons.None);
            Mouse("OnMouseDown", p, MouseButtons.Left);
            Mouse("OnMouseUp", p, MouseButtons.Left);
        }

        /// <summary>The mouse moves over the chart with no button pressed.</summary>
        public void Hover(Point p)
        {
            Mouse("OnMouseMove", p, MouseButtons.None);
        }

        public void Drag(Point from, Point to)
        {
            Mouse("OnMouseMove", from, MouseButtons.None);
            Mouse("OnMouseDown", from, MouseButtons.Left);
            // One step halfway: from (10, 20) to (31, 40) it passes (20, 30), integer division.
            Mouse("OnMouseMove", new Point((from.X + to.X) / 2, (from.Y + to.Y) / 2), MouseButtons.Left);
            Mouse("OnMouseMove", to, MouseButtons.Left);
            Mouse("OnMouseUp", to, MouseButtons.Left);
        }

        /// <summary>A position on the chart the given number of pixels right of and below the centre.</summary>
        public GlobePoint At(int dx, int dy)
        {
            // The centre pixel comes from the projection, not from half the size.
            Point centre = ToScreen(Canvas.Center);
            return Canvas.GetContext().ToGlobe(new Point(centre.X + dx, centre.Y + dy));
        }

        private void Mouse(string method, Point p, MouseButtons buttons)
        {
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(Canvas, new object[] { new MouseEventArgs(buttons, buttons == MouseButtons.None ? 0 : 1, p.X, p.Y, 0) });
        }

        public static UserObject Waypoint(string name)
        {
            UserObjectHandler handler = SharedModuleManager.UserObjectHandler;
            // Null when no waypoint has the name; throws when two share it.
            return handler.GetCachedUserObjectIDs().Select(handler.UserObject).SingleOrDefault(uo => uo.Name == name);
        }

        /// <summary>Hands the GPS sentences to the voyage, one position fix after the other.</summary>
        public static void Replay(params string[] sentences)
        {
            // The reader takes a file, so the sentences are written to a temporary one and
            // replayed once each.
            string path = Path.GetTempFileName();
            File.WriteAllLines(path, sentences);
            NMEAReader reader = new NMEAReader(path);
            foreach (string sentence in sentences)
                reader.ReplayNext(SharedModuleManager.VoyageHandler);
            File.Delete(path);
        }

        public static void SetField(object o, string name, object value)
        {
            // Finds only non-public instance fields declared on the object's own type, not private
            // fields of a base class.
            o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);
        }

        /// <summary>Starts every test from no routes, waypoints or tracks, as a new installation would.</summary>
        private static void ClearData()
        {
            // The voyage and the selection go first, and a route still in edit is finished with no
            // points before the routes are deleted.
            SharedModuleManager.VoyageHandler.AbortVoyage();
            SharedModuleManager.SelectionHandler.Deselect();
            if (SharedModuleManager.SelectionHandler.Edited != Guid.Empty)
                SharedModuleManager.RouteHandler.FinishEditRoute(SharedModuleManager.SelectionHandler.Edited, new Guid[0], new GlobePoint[0], new Guid[0], null);
            foreach (Guid id in SharedModuleManager.RouteHandler.GetCachedRouteIDs(true))
                SharedModuleManager.RouteHandler.DeleteRoute(id, false);
            foreach (Guid id in SharedModuleManager.UserObjectHandler.GetCachedUserObjectIDs())
                SharedModuleManager.UserObjectHandler.Delete(id);
            foreach (Guid id in SharedModuleManager.TrackHandler.GetCachedTrackIDs())
                SharedModuleManager.TrackHandler.DeleteTrack(id);
        }

        public void Dispose()
        {
            // The pane is closed before the window holding it is disposed.
            Program.ClosePane(Pane);
            _Window.Dispose();
        }
    }
}
