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
        /// <summary>
        /// Windows Forms needs a single-threaded apartment for clipboard, drag and common dialogs.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            StandIns.Start();

            ChartApp app = new ChartApp();
            app.Initialise();
            PaneBaseControl pane = OpenPane(app, ChartHandler.Unshared);

            MainWindow window = new MainWindow(pane);
            // Activated only once the window is shown, so the pane is already on screen.
            window.Shown += delegate { pane.ActivatePane(); };
            window.Resize += delegate { pane.PaneHasResized(); };
            SharedModuleManager.UIModeHandler.ModeChanged += pane.AppUIModeChanged;
            // The pane is closed before the window and its controls are disposed.
            window.FormClosing += delegate { ClosePane(pane); };
            Application.Run(window);
        }

        /// <summary>The main window: hosts the pane and hands it the keys before any control sees them.</summary>
        public sealed class MainWindow : Form
        {
            private readonly PaneBaseControl _Pane;

            public MainWindow(PaneBaseControl pane)
            {
                _Pane = pane;
                Text = "Obdatra Chart";
                ClientSize = new Size(1024, 700);
                // Lets OnKeyUp below see arrow releases before the focused control does.
                KeyPreview = true;
                pane.Dock = DockStyle.Fill;
                Controls.Add(pane);
            }

            /// <summary>While a dialog is open its controls keep the keys, but for the console's keys.</summary>
            protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
            {
                // Modifiers are stripped, so Ctrl+F9 or Shift+Left are handled like the bare key.
                Keys key = keyData & Keys.KeyCode;
                // F9, F10 and F11 are consecutive Keys values, so this range holds exactly those
                // three.
                bool consoleKey = key >= Keys.F9 && key <= Keys.F11;
                // With a dialog open only the console keys reach the pane; the rest fall through
                // to the dialog's controls.
                if ((consoleKey || !_Pane.HasOpenDialogs) && HandKey(_Pane, key))
                    return true;
                return base.ProcessCmdKey(ref msg, keyData);
            }

            protected override void OnKeyUp(KeyEventArgs e)
            {
                base.OnKeyUp(e);
                // Left, Up, Right and Down are consecutive Keys values; releasing any of them ends
                // the pan PanEvent began.
                if (e.KeyCode >= Keys.Left && e.KeyCode <= Keys.Down)
                    _Pane.PanEventEnd();
            }
        }

        /// <summary>Asks the application for a pane of the given chart view and sets up its menus.</summary>
        public static PaneBaseControl OpenPane(ChartApp app, string view)
        {
            PaneBaseControl pane = app.GetPane(new ChangePaneContentsEventArgs(view));
            if (pane != null)
            {
                // One menu controller serves both the menus and the dialogs.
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
            // Returns false for keys it does not take, so the window processes them as usual.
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
                    // The pane reports whether it used the key; an unused one passes on.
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
