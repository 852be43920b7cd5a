using System;
using System.Drawing;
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
        private readonly Form _Window = new Form();

        public ChartDriver() : this("Ch.Unshared")
        {
        }

        public ChartDriver(string view)
        {
            ClearData();
            App = new ChartApp();
            App.Initialise();
            Pane = (ChartPaneForm)Program.OpenPane(App, view);
            _Window.ClientSize = new Size(1024, 700);
            Pane.Dock = DockStyle.Fill;
            _Window.Controls.Add(Pane);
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
            Assert.True(button != null, "no soft key " + name);
            return button;
        }

        public void Press(string name)
        {
            Button(name).PerformClick();
        }

        /// <summary>Picks the child of a key whose value is the given one.</summary>
        public void Choose(string name, string value)
        {
            MultiButton button = Button(name);
            for (int i = 0; i < button.GetChildren().Count; i++)
            {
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
            System.Collections.Generic.List<TextBox> boxes = new System.Collections.Generic.List<TextBox>();
            TextBoxes(Dialog, boxes);
            boxes.Sort((a, b) => a.PointToScreen(Point.Empty).Y.CompareTo(b.PointToScreen(Point.Empty).Y));
            boxes[box].Text = text;
            typeof(Control).GetMethod("OnLeave", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(boxes[box], new object[] { EventArgs.Empty });
        }

        private static void TextBoxes(Control c, System.Collections.Generic.List<TextBox> boxes)
        {
            if (c is TextBox && c.Visible)
                boxes.Add((TextBox)c);
            foreach (Control child in c.Controls)
                TextBoxes(child, boxes);
        }

        public void Key(Keys key)
        {
            Program.HandKey(Pane, key);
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
            Mouse("OnMouseMove", p, MouseButtons.None);
            Mouse("OnMouseDown", p, MouseButtons.Left);
            Mouse("OnMouseUp", p, MouseButtons.Left);
        }

        public void Drag(Point from, Point to)
        {
            Mouse("OnMouseMove", from, MouseButtons.None);
            Mouse("OnMouseDown", from, MouseButtons.Left);
            Mouse("OnMouseMove", new Point((from.X + to.X) / 2, (from.Y + to.Y) / 2), MouseButtons.Left);
            Mouse("OnMouseMove", to, MouseButtons.Left);
            Mouse("OnMouseUp", to, MouseButtons.Left);
        }

        /// <summary>A position on the chart the given number of pixels right of and below the centre.</summary>
        public GlobePoint At(int dx, int dy)
        {
            Point centre = ToScreen(Canvas.Center);
            return Canvas.GetContext().ToGlobe(new Point(centre.X + dx, centre.Y + dy));
        }

        private void Mouse(string method, Point p, MouseButtons buttons)
        {
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(Canvas, new object[] { new MouseEventArgs(buttons, buttons == MouseButtons.None ? 0 : 1, p.X, p.Y, 0) });
        }

        /// <summary>Starts every test from no routes, waypoints or tracks, as a new installation would.</summary>
        private static void ClearData()
        {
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
            Program.ClosePane(Pane);
            _Window.Dispose();
        }
    }
}
