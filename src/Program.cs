using System;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Obdatra.Applications.Common;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.UI;

namespace Torrimex.Obdatra.Applications.Chart
{
    /// <summary>
    /// The start: joins the chart application the way the Obdatra shell does and hosts its pane in a window.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            StandIns.Start();

            ChartApp app = new ChartApp();
            app.Initialise();
            PaneBaseControl pane = OpenPane(app, "Ch.Unshared");

            Form window = new Form();
            window.Text = "Obdatra Chart";
            window.ClientSize = new Size(1024, 700);
            window.KeyPreview = true;
            pane.Dock = DockStyle.Fill;
            window.Controls.Add(pane);
            window.KeyDown += delegate(object sender, KeyEventArgs e) { e.Handled = HandKey(pane, e.KeyCode); };
            window.KeyUp += delegate(object sender, KeyEventArgs e)
            {
                if (e.KeyCode >= Keys.Left && e.KeyCode <= Keys.Down)
                    pane.PanEventEnd();
            };
            window.Shown += delegate { pane.ActivatePane(); };
            window.Resize += delegate { pane.PaneHasResized(); };
            SharedModuleManager.UIModeHandler.ModeChanged += pane.AppUIModeChanged;
            window.FormClosing += delegate { ClosePane(pane); };
            Application.Run(window);
        }

        /// <summary>Asks the application for a pane of the given chart view and sets up its menus.</summary>
        public static PaneBaseControl OpenPane(ChartApp app, string view)
        {
            PaneBaseControl pane = app.GetPane(new ChangePaneContentsEventArgs(view));
            if (pane != null)
            {
                MenuController menuController = new MenuController();
                pane.Controller.SetUpApplicationMenu(menuController);
                pane.Controller.SetUpDialogs(menuController);
            }
            return pane;
        }

        /// <summary>Closes a pane the way the shell does: its work ends, its controller lets go, it is disposed.</summary>
        public static void ClosePane(PaneBaseControl pane)
        {
            pane.EndProcessing();
            ((ChartController)pane.Controller).Disable();
            pane.Dispose();
        }

        /// <summary>
        /// Hands a key to the pane: +/- zoom, arrows pan, PageUp/PageDown/Home/End browse the route;
        /// the console's MOB (F9), event mark (F10) and show boat (F11) keys notify it.
        /// </summary>
        public static bool HandKey(PaneBaseControl pane, Keys key)
        {
            switch (key)
            {
                case Keys.Add:
                case Keys.Oemplus:
                    pane.ZoomEvent(Keys.Add);
                    return true;
                case Keys.Subtract:
                case Keys.OemMinus:
                    pane.ZoomEvent(Keys.Subtract);
                    return true;
                case Keys.Left:
                case Keys.Right:
                case Keys.Up:
                case Keys.Down:
                    pane.PanEvent(key);
                    return true;
                case Keys.PageUp:
                case Keys.PageDown:
                case Keys.Home:
                case Keys.End:
                    return pane.AppKey(key);
                case Keys.F9:
                    pane.NotifyMOB();
                    ((ChartController)pane.Controller).MOBConfirmedConfirmation(SharedModuleManager.VoyageHandler.Position);
                    return true;
                case Keys.F10:
                    pane.NotifyEventMark();
                    return true;
                case Keys.F11:
                    pane.ShowBoat();
                    return true;
            }
            return false;
        }
    }
}
