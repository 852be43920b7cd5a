/*
 * Hosts one chart canvas in a pane, with an info status bar along its top, and passes pane
 * lifecycle, theme, keyboard and event-mediator notifications to that canvas, its view handler and
 * the ChartController. The canvas arrives through the CanvasContainer setter after construction,
 * and most methods read it from there, so the container must be set before activation, input or
 * theme refresh. Methods that read the container fail after Cleanup clears it. Deactivation, end
 * of processing, display, alarm and MOB notifications all go through FinishActivitiesInPane. That
 * method clears transient info, finishes an unsaved route edit, removes range/bearing and
 * warning-zone handlers, and deselects. Setting changes from the mediator are filtered by the
 * canvas's settings ID and copied onto matching menu buttons, and the pane also opens and closes a
 * date picker for tide diagrams and a window of test values.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.EventMediatorInterface;
using Torrimex.Obdatra.EventMediator;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.UI;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.SharedUI;
using Torrimex.Obdatra.SharedUI.RangeBearing;
using Torrimex.Obdatra.Common;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.ServerStatusTracking;
using Torrimex.Obdatra.Applications.Common;
using Torrimex.Obdatra.Applications.AbstractChart;
using Torrimex.Obdatra.Applications.AbstractChart.Info;

using Torrimex.Toolkit.ExceptionManagement;
using Torrimex.Toolkit.LanguageTranslation;
using Torrimex.Toolkit.SettingsPanel;
using Torrimex.Toolkit.SettingsLoader;
using Torrimex.Toolkit.Stats;

#endregion Using Directives

namespace Torrimex.Obdatra.Applications.Chart
{
  using Torrimex.Obdatra.UICanvas.Shapes;

  public sealed class ChartPaneForm : PaneBaseControl, IRangeBearingInfo
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private IContainer components;

    /// <summary>
    /// Application passed to the constructor; Dispose asks it to destroy this pane's canvas, and
    /// Cleanup drops the reference.
    /// </summary>
    private ChartApp _ChartApp;

    /// <summary>
    /// Holder of the chart canvas, assigned only through the CanvasContainer property, which also
    /// places it in pnlPane.
    /// </summary>
    private ChartCanvasContainer _CanvasContainer;

    /// <summary>
    /// Three info-bar panels created in InitializeComponent; Cleanup sets them to null.
    /// </summary>
    public StatusBarPanel pnlOverscale;
    public StatusBarPanel pnlPosition;
    public StatusBarPanel pnlRoute;

    private InfoStatusBar _InfoBar;

    /// <summary>
    /// Open test-values window, or null; ShowTestValuesInputform replaces it, closing any previous
    /// one first.
    /// </summary>
    private PropertiesForm _PropertiesForm;

    /// <summary>
    /// Set by DeactivatePane and EndProcessing and cleared by ActivatePane, so repeated
    /// DeactivatePane calls finish pane activities only once per activation.
    /// </summary>
    private bool _Deactivated = false;

    /// <summary>
    /// Date picker while it is open; both of its close paths reset this to null.
    /// </summary>
    private NavDatePickerForm _DatePicker;
    public event DateSelectedDelegate DateSelected;

    /// <summary>
    /// Makes Dispose unsubscribe and destroy the canvas once, even if Dispose is called again.
    /// </summary>
    private bool _Disposed;

    /// <summary>
    /// The radar overlay is kept active only while the pane is visible. This happens only when the
    /// canvas exists, is valid, is not being disposed and has the overlay preference on. An
    /// InvalidComObjectException from these steps is swallowed, so a visibility change does not
    /// fail.
    /// </summary>
    protected override void OnVisibleChanged(EventArgs e)
    {
      try
      {
        base.OnVisibleChanged(e);
        var canvas = _CanvasContainer.Canvas;
        if (canvas != null && canvas.IsValid && !canvas.Disposing && canvas.RadarOverlayPreference)
          canvas.RadarOverlayActive = this.Visible;
      }
      catch (InvalidComObjectException) { }

    }

    #region SRDEV-20764 (Refactoring) - prevent chart caching

    // This prevents chart caching. Since when the CanvasContainer is recreated, it already recreates a new ChartCanvas.
    // If the ChartPaneForm is being cached, the ChartCanvasContainer is still referencing the old Canvas.
    public override bool CacheThisPane
    {
      get { return false; }
    }
    #endregion

    /// <summary>
    /// Read by FinishActivitiesInPane: a route event of type Saved sets it false, which makes the
    /// next finish call complete the route edit and set it back to true.
    /// </summary>
    public bool _RouteSaved = true;

    #region Construction and Destruction

    /// <summary>
    /// The canvas container is not set here, so the CanvasContainer setter must run before any
    /// method that reads the canvas.
    /// </summary>
    public ChartPaneForm(ChartApp chartingApplication)
      : base()
    {
      InitializeComponent();
      _ChartApp = chartingApplication;
      // Dispose performs the matching Unsubscribe.
      EventMediatorFacade.Subscribe(this, true);
    }

    #endregion Construction and Destruction

    #region Pane Activation and Deactivation

    public override void ActivatePane()
    {
      // The view name is published before base activation; OnShowBoat and ShowBoat compare against
      // it so they act only for the active chart view.
      SharedModuleManager.ChartHandler.ActiveViewName = _CanvasContainer.Canvas.ViewName;
      base.ActivatePane();
      _Deactivated = false;
    }
    public override void DeactivatePane()
    {
      if (_Deactivated)
        return;
      _Deactivated = true;
      FinishActivitiesInPane();
      base.DeactivatePane();
    }

    #endregion Pane Activation and Deactivation

    /// <summary>
    /// Puts the pane back in a neutral state and finally tells the controller Return(-1). It
    /// expects the canvas to have Info, EditRoute and Interaction layers and a ChartViewHandler as
    /// its view handler.
    /// </summary>
    private void FinishActivitiesInPane()
    {
      var canvas = _CanvasContainer.Canvas;
      var handler = (ChartViewHandler)canvas.ViewHandler;
      Layer tempLayer;

      //remove current chart orange/blue info if it exists.
      tempLayer = canvas.GetLayer("Info");
      tempLayer.Clear();
      // The marker is reset to GlobePoint.Zero along with the cleared Info layer.
      handler.MarkerPosition = GlobePoint.Zero;

      SelectionHandler selHandler = SharedModuleManager.SelectionHandler;
      // The route edit is finished only when this view's handler is the editor and _RouteSaved is
      // false; the first RouteShape on the EditRoute layer is handed to FinishEditRoute.
      if (selHandler.EditedBy == handler && !_RouteSaved)
      {
        tempLayer = canvas.GetLayer("EditRoute");
        RouteShape routeVisual = (RouteShape)tempLayer.FindFirst(new RouteShapeSearch());
        handler.FinishEditRoute(routeVisual);
        _RouteSaved = true;
      }
      //remove current view's IH if it exists on the interaction layer
      tempLayer = canvas.GetLayer("Interaction");
      // Only the first handler of each type is removed from the Interaction layer.
      IShape shape = tempLayer.FindFirst(new Layer.TypeSearch(typeof(RangeBearingIH)));
      if (shape != null) tempLayer.Remove(shape);
      shape = tempLayer.FindFirst(new Layer.TypeSearch(typeof(WarningZoneIH)));
      if (shape != null) tempLayer.Remove(shape);


      selHandler.Deselect();

      ((ChartController)Controller).Return(-1);
    }


    /// <summary>
    /// Finishes activities and then marks the pane deactivated, so a following DeactivatePane
    /// returns early without repeating the cleanup or calling base.DeactivatePane.
    /// </summary>
    public override void EndProcessing()
    {
      FinishActivitiesInPane();

      _Deactivated = true;
    }

    public override void PaneHasResized()
    {
      _CanvasContainer.Canvas.HasResized();
    }

    protected override void RefreshTheme()
    {
      base.RefreshTheme();

      ChartPalette palette = ChartPalette.Day;
      // Theme names map to palettes: Bright to Day, Normal to Dusk, Dim to Night; any other name
      // keeps the Day default.
      switch (CurrentTheme.Name)
      {
        case "Bright":
          palette = ChartPalette.Day;
          break;
        case "Normal":
          palette = ChartPalette.Dusk;
          break;
        case "Dim":
          palette = ChartPalette.Night;
          break;
      }
      // The shared palette is set first, and the canvas, resource and PPI SetPalette calls follow
      // it.
      SharedModuleManager.ChartHandler.ChartPalette = palette;


      ChartCanvas canvas = _CanvasContainer.Canvas;
      canvas.SetPalette();
      RouteResources.Instance(DraggableHandleType.Start).SetPalette();
      RouteResources.Instance(DraggableHandleType.End).SetPalette();
      RangeBearingResources.Instance.SetPalette();
      UserObjectResources.Instance(DraggableHandleType.Start).SetPalette();
      UserObjectResources.Instance(DraggableHandleType.End).SetPalette();
      SharedShapeResources.Instance.SetPalette();
      TrackResources.Instance.SetPalette();
      canvas.SetPPIPalette(true);

      //info bar
      int[] cols = Screen.PrimaryScreen.Bounds.Width <= 800 ? new int[] { 98, 240, 246 } : new int[] { 125, 300, 320 };
      // Column widths depend on the primary screen width. A width of 800 pixels or less gives 98,
      // 240 and 246, the widths InitializeComponent gives the panels; a wider screen, such as
      // 1024, gives 125, 300 and 320.
      CanvasContainer.SetInfoBarAppearance(
        _currentTheme.GetColor("StatusBarForeColor"),
        _currentTheme.GetColor("StatusBarBackColor"),
        _currentTheme.GetFont("StatusBarFont"),
        cols);

      // The pane's own info bar takes the same theme colors, with its border drawn in the
      // foreground color.
      _InfoBar.ForeColor = _currentTheme.GetColor("StatusBarForeColor");
      _InfoBar.BackColor = _currentTheme.GetColor("StatusBarBackColor");
      _InfoBar.BorderColor = _currentTheme.GetColor("StatusBarForeColor");
      _InfoBar.Font = _currentTheme.GetFont("StatusBarFont");
    }

    #region Settings Changed EventMediator Notification

    [EventHandler(typeof(LocalRouteEventArgs))]
    public void OnRouteEvent(Guid routeID, LocalRouteEventTypeEnum type, string settingsID) {
      // Only the Saved type changes state; routeID and settingsID are not consulted.
      if (type == LocalRouteEventTypeEnum.Saved)
        _RouteSaved = false;
    }
    [EventHandler(typeof(ShowBoatEventArgs), true)]
    public void OnShowBoat(bool val, string settingsID) {
      // Ignored unless this pane's canvas is the active view, so the shared btnShowBoat button
      // follows the active view only.
      if (_CanvasContainer.Canvas.ViewName != SharedModuleManager.ChartHandler.ActiveViewName) return;
      var button = ApplicationMenu.GetButton("MainPanel", "btnShowBoat");
      MultiButton.SetOnOff(button, val);
    }

    /// <summary>
    /// Respond to chart settings changes
    /// </summary>
    /// <param name="methodName">the changed setting. If the setting is a submenu, this is the submenu setting's ID (that is the ID of the submenu's selected child button. If the setting is a button, this is the settingID.</param>
    /// <param name="val">The changed value. If the setting is a submenu, this is the submenu's selected child button settingID.</param>
    [EventHandler(typeof(ChartSettingChangedEventArgs), true)]
    public void SettingsChanged(string group, string methodName, object val) {
      //if the source of the event does not match this chart canvas setting id, do not process this event
      if (group != _CanvasContainer.Canvas.SettingsID) return;

      // In regex syntax (?<!\.) rejects a match preceded by a dot, so buttons are picked where
      // methodName appears without a dot directly before it.
      MultiButton[] buttons = ApplicationMenu.GetButtonsBySettingID(@"(?<!\.)" + methodName);
      foreach (MultiButton b in buttons) {
        String settingID = b.SettingID;
        // A dot marks a submenu child ID, and name is the text after the first dot. With no dot,
        // IndexOf returns -1 and Substring(0) keeps the whole ID.
        var pos = settingID.IndexOf('.');
        var name = settingID.Substring(pos + 1);
        //If submenu - val is the selected child's setting ID. 
        if (pos != -1) {
          // For example, setting ID Units.Metres gives name Metres, and the button is switched on
          // only when val's text is exactly Metres.
          bool on = val.ToString() == name;
          MultiButton.SetOnOff(b, on);
        }
        else if (val is bool) {
          // Child index 0 stands for on and 1 for off, with a translated On or Off caption.
          b.CurrentSelectedChildIndex = ((bool)val) ? 0 : 1;
          b.AdditionalButtonText = LT.Get(((bool)val) ? "On" : "Off");
        }
        else if (val is int) {
          b.SliderValue = (float)(int)val;
          b.AdditionalButtonText = val.ToString();
        }
        else if (val is double) {
          // Doubles are narrowed to float and shown with one decimal in LT.NumberFmt, so 3.14 is
          // displayed as 3.1 with that format's decimal separator.
          b.SliderValue = (float)((double)val);
          b.AdditionalButtonText = b.SliderValue.ToString("0.0", LT.NumberFmt);
        }
        else if (val is string) {
          b.AdditionalButtonText = LT.Get(val.ToString());
        }
        else if (val is Enum) {
          // Enum values are passed to the button by name.
          MultiButton.SetValue(b, val.ToString());
        }
        else {
          // Any other type throws, leaving the buttons after the current one in this loop
          // unchanged.
          throw new ApplicationException("Settings changed: unknown value type");
        }
      }
    }

    [EventHandler(typeof(LocalChartSettingChangedEventArgs), true)]
    public void LocalSettingsChanged(string methodName, object val) {
      // Local changes go through SettingsChanged under ChartHandler.Unshared, so they act only on
      // a canvas whose SettingsID equals that value.
      SettingsChanged(ChartHandler.Unshared, methodName, val);
    }

    #endregion Settings Changed EventMediator Notification

    #region Private or Protected Properties

    public ChartCanvasContainer CanvasContainer {
      get { return _CanvasContainer; }
      // The container is placed in pnlPane before it is stored, and its canvas gets a
      // back-reference to this pane.
      set {
        this.pnlPane.Controls.Add(value);
        _CanvasContainer = value;
        _CanvasContainer.Canvas.PaneBaseForm = this;
      }
    }

    #endregion Private or Protected Properties

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // if the properties window is open, close it.
      // since its parent is not this window (due to restriction by framework)
      // we need to manually close it and dispose it.
      if (_PropertiesForm != null) {
        _PropertiesForm.Close();
        _PropertiesForm = null;
      }

      // The properties form is closed before this guard, so it is closed on every call, while the
      // steps below run only on the first.
      if (_Disposed) return;

      _Disposed = true;

      EventMediatorFacade.Unsubscribe(this);

      // Canvas destruction and component disposal happen only when disposing is true; base.Dispose
      // follows on the first call either way.
      if (disposing)
      {
        // remove canvas
        _ChartApp.DestroyCanvas(_CanvasContainer.Canvas);        

        if (components != null)
          components.Dispose();
      }
      base.Dispose(disposing);
    }

    public override void ShowTestValuesInputform()
    {
      var canvas = _CanvasContainer.Canvas;

      if (_PropertiesForm != null)
        _PropertiesForm.Close();

      // The Channels entry is null unless this node is the master.
      _PropertiesForm = new PropertiesForm(new object[]
      {
          canvas,
          canvas.Settings,
          canvas.PPI,
          canvas.PPI.PeakBufferController,
          SharedModuleManager.RadarTestPatternGenerator,
        "SharedLocal",
        NodeConfigHelper.Instance.IsMaster ? "Channels" : null,
        "Routes/Wpts",
        SharedModuleManager.VesselSpecHandler,
        SharedModuleManager.NavSettingsHandler,
        Statistics.Instance,
      });
      _PropertiesForm.Show();
    }

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this._InfoBar = new InfoStatusBar();
      this.pnlOverscale = new StatusBarPanel();
      this.pnlPosition = new StatusBarPanel();
      this.pnlRoute = new StatusBarPanel();
      this.pnlPane.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pnlOverscale)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pnlPosition)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pnlRoute)).BeginInit();
      this.SuspendLayout();
      // 
      // pnlPane
      // 
      this.pnlPane.Controls.Add(this._InfoBar);
      this.pnlPane.Name = "pnlPane";
      this.pnlPane.Size = new System.Drawing.Size(592, 624);
      this.pnlPane.Controls.SetChildIndex(this.pnlMenus, 0);
      this.pnlPane.Controls.SetChildIndex(this.pnlBorderRight, 0);
      this.pnlPane.Controls.SetChildIndex(this.pnlBorderTop, 0);
      this.pnlPane.Controls.SetChildIndex(this.pnlBorderBottom, 0);
      this.pnlPane.Controls.SetChildIndex(this.pnlBorderLeft, 0);
      this.pnlPane.Controls.SetChildIndex(this._InfoBar, 0);
      // 
      // pnlMenus
      // 
      this.pnlMenus.Location = new System.Drawing.Point(37, 80);
      this.pnlMenus.Name = "pnlMenus";
      this.pnlMenus.Size = new System.Drawing.Size(112, 528);
      // 
      // pnlBorderLeft
      // 
      this.pnlBorderLeft.Name = "pnlBorderLeft";
      this.pnlBorderLeft.Size = new System.Drawing.Size(4, 616);
      // 
      // pnlBorderRight
      // 
      this.pnlBorderRight.Location = new System.Drawing.Point(588, 0);
      this.pnlBorderRight.Name = "pnlBorderRight";
      this.pnlBorderRight.Size = new System.Drawing.Size(4, 624);
      // 
      // pnlBorderTop
      // 
      this.pnlBorderTop.Name = "pnlBorderTop";
      this.pnlBorderTop.Size = new System.Drawing.Size(588, 4);
      // 
      // pnlBorderBottom
      // 
      this.pnlBorderBottom.Location = new System.Drawing.Point(0, 620);
      this.pnlBorderBottom.Name = "pnlBorderBottom";
      this.pnlBorderBottom.Size = new System.Drawing.Size(588, 4);
      // 
      // _InfoBar
      // 
      this._InfoBar.BorderColor = System.Drawing.Color.White;
      this._InfoBar.Dock = DockStyle.Top;
      this._InfoBar.Font = new System.Drawing.Font("NewsGoth BT", 10F, FontStyle.Bold);
      this._InfoBar.LineAlignment = StringAlignment.Near;
      this._InfoBar.Location = new Point(4, 4);
      this._InfoBar.Name = "_InfoBar";
      this._InfoBar.Panels.AddRange(new StatusBarPanel[] {
            this.pnlOverscale,
            this.pnlPosition,
            this.pnlRoute});
      this._InfoBar.ShowPanels = true;
      this._InfoBar.Size = new System.Drawing.Size(584, 26);
      this._InfoBar.SizingGrip = false;
      this._InfoBar.StringAlignment = StringAlignment.Near;
      this._InfoBar.StringFormatFlags = StringFormatFlags.NoWrap;
      this._InfoBar.StringTrimming = StringTrimming.EllipsisCharacter;
      this._InfoBar.TabIndex = 11;
      this._InfoBar.PanelClick += new StatusBarPanelClickEventHandler(_InfoBar_PanelClick);
      // 
      // pnlOverscale
      // 
      this.pnlOverscale.BorderStyle = StatusBarPanelBorderStyle.None;
      this.pnlOverscale.Width = 98;
      // 
      // pnlPosition
      // 
      this.pnlPosition.BorderStyle = StatusBarPanelBorderStyle.None;
      this.pnlPosition.Width = 240;
      // 
      // pnlRoute
      // 
      this.pnlRoute.AutoSize = StatusBarPanelAutoSize.Spring;
      this.pnlRoute.BorderStyle = StatusBarPanelBorderStyle.None;
      this.pnlRoute.Width = 246;
      // 
      // ChartPaneForm
      // 
      this.Name = "ChartPaneForm";
      this._HelpProvider.SetShowHelp(this, false);
      this.Size = new System.Drawing.Size(592, 624);
      this.pnlPane.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.pnlOverscale)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pnlPosition)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pnlRoute)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion


    #region Select Date
    /// <summary>
    /// Execute the Select Date operation.
    /// </summary>
    /// <param name="tides">the tide component</param>
    public void DoSelectDate(ITideDiagram tides)
    {
      // Starts from the tide component's current UTC time; when the component does not output UTC,
      // the station-corrected time replaces it.
      DateTime date = tides.CurrentUtc;
      if (!tides.OutputUtc)
      {
        double time;
        // station time corrected
        date = tides.GetStationDateTime(true, out time);
      }
      // form creation
      _DatePicker = new NavDatePickerForm(date);
      // The picker takes the pane's cursor, widest theme size, dialog location and theme, and its
      // soft-key menu is set up after the theme is assigned.
      _DatePicker.DialogMenu = new SoftKeyMenu();
      _DatePicker.Cursor = this.Cursor;
      _DatePicker.DateSelected += new DateSelectedDelegate(_DatePicker_DateSelected);
      _DatePicker.Size = _currentTheme.GetSize(ThemeSize.Widest);
      _DatePicker.Location = this.DialogLocation;
      _DatePicker.CurrentTheme = _currentTheme;
      _DatePicker.SetupSoftKeyMenu();
      _DatePicker.EditFormClosed += new EditFormClosedDelegate(_DatePicker_EditFormClosed);
      // The dialog is registered and then opened by its Key.
      RegisterDialog(_DatePicker);
      OpenDialog(_DatePicker.Key);
    }

    /// <summary>
    /// Closing without a selection closes the dialog and drops the picker; DateSelected is not
    /// raised.
    /// </summary>
    private void _DatePicker_EditFormClosed(object sender, EventArgs e)
    {
      CloseDialog(false);
      _DatePicker = null;
    }

    /// <summary>
    /// Closes the dialog first, then forwards the picker's event, with the picker as sender, to
    /// this pane's DateSelected subscribers if there are any.
    /// </summary>
    private void _DatePicker_DateSelected(object sender, DateSelectedEventArgs e)
    {
      CloseDialog(false);
      _DatePicker = null;
      if (DateSelected != null)
        DateSelected(sender, e);
    }
    #endregion

    #region Cleanup

    /// <summary>
    /// Drops references held by the pane, including DateSelected subscribers, the application and
    /// the canvas container, before base.Cleanup. Afterwards, methods that read _CanvasContainer
    /// throw NullReferenceException, so the pane must not receive input or notifications after
    /// this.
    /// </summary>
    public override void Cleanup()
    {
      // if the properties window is open, close it.
      // since its parent is not this window (due to restriction by framework)
      // we need to manually close it and dispose it.
      if (_PropertiesForm != null)
      {
        _PropertiesForm.Close();
        _PropertiesForm = null;
      }

      DateSelected = null;

      _ChartApp = null;
      _CanvasContainer = null;

      //clear components on form - otherwise form cannot be gc'd
      pnlOverscale = null;
      pnlPosition = null;
      pnlRoute = null;

      _InfoBar = null;
      _PropertiesForm = null;
      _DatePicker = null;

      base.Cleanup();
    }

    #endregion

    #region Notifications from EventMediator

    /// <summary>
    /// A display notification resets the pane through FinishActivitiesInPane.
    /// </summary>
    public override void NotifyDisplay()
    {
      FinishActivitiesInPane();
    }

    /// <summary>
    /// An alarm notification resets the pane the same way.
    /// </summary>
    public override void NotifyAlarms()
    {
      FinishActivitiesInPane();
    }

    /// <summary>
    /// Also requires BorderVisible, on top of the active-view check.
    /// </summary>
    public override void ShowBoat()
    {
      ChartCanvas canvas = _CanvasContainer.Canvas;

      //Only re-center if this is the currently active chart view
      if (BorderVisible && canvas.ViewName == SharedModuleManager.ChartHandler.ActiveViewName) {
        canvas.ShowBoat = true;
      }

    }
    #endregion

    #region The heart of the bearings ... the menu context

    /// <summary>
    /// notified by central menu handler when we clear the selection to e.g. speed up any pending "event mark" events
    /// </summary>
    public override void NotifyEventMark()
    {
      SharedModuleManager.SelectionHandler.Deselect();
    }

    /// <summary>
    /// Man overboard event
    /// </summary>
    public override void NotifyMOB()
    {
      // Pane activities are finished before the canvas centers on the boat and the view handler
      // returns to the main menu.
      FinishActivitiesInPane();

      // go back to boat position first
      _CanvasContainer.Canvas.ShowBoat = true;
      // back to general main menu
      _CanvasContainer.Canvas.ChartViewHandler.ReturnToMainMenu();
    }

    #endregion


    #region IApplicationPane interface

    /// <summary>
    /// Falls back to chart zoom when the base does not handle the key. With ZoomFactor 2, Subtract
    /// zooms by 0.5 and Add by 2. Any other key keeps factor 1.0 but still calls UserInitiatedZoom
    /// and returns true.
    /// </summary>
    public override bool ZoomEvent(Keys keyCode)
    {
      bool handled = base.ZoomEvent(keyCode);
      if (!handled)
      {
        ChartCanvas canvas = _CanvasContainer.Canvas;

        double factor = 1.0;

        switch (keyCode)
        {
          case Keys.Subtract:
            factor = 1.0 / canvas.ZoomFactor;
            // If the canvas reports it is already at its limit for this factor, the key is
            // consumed without zooming.
            if (canvas.AlreadyMaxZoomIn(factor))
              return true;
            break;
          case Keys.Add:
            factor = canvas.ZoomFactor;
            break;
        }
        
        Point focus = Point.Empty;
        // The focus is in device coordinates. While following the boat it is the vessel zoom
        // center. Otherwise it is the selected route point converted with ToDev, or the cursor
        // zoom center when no route point is selected.
        if (canvas.ShowBoat)
        {
          // zoom means to center on the boat (which is pretty much where we are, but not exact, therefore explicit is better than implicit -- then again it is the same either way ... we coulde post a ShowBoat operation instead here)
          focus = canvas.GetVesselZoomCenter(factor);
        }
        else
        {
          GlobePoint pos = SharedModuleManager.RouteHandler.SelectedRoutePointPosition;

          if (pos.IsZero)
            focus = canvas.CursorZoomCenter();
          else
          {
            focus = canvas.GetContext().ToDev(pos);
          }
        }
        canvas.UserInitiatedZoom(factor, focus);            
        handled = true;
      }
      return handled;
    }

    public override bool PanEvent(Keys keyCode)
    {
      bool handled = base.PanEvent(keyCode);
      if (!handled)
      {
        ChartCanvas canvas = _CanvasContainer.Canvas;

        // Arrow keys pan toward the matching canvas area and redraw; any other unhandled key
        // returns false without a redraw.
        switch (keyCode)
        {
          case Keys.Up:
            canvas.UserInitiatedPan(CanvasArea.Up);
            break;
          case Keys.Down:
            canvas.UserInitiatedPan(CanvasArea.Down);
            break;
          case Keys.Left:
            canvas.UserInitiatedPan(CanvasArea.Left);
            break;
          case Keys.Right:
            canvas.UserInitiatedPan(CanvasArea.Right);
            break;
          default:
            return false;
        }

        canvas.Redraw();
        handled = true;
      }
      return handled;
    }

    public override void PanEventEnd()
    {
      _CanvasContainer.Canvas.EndPan();
    }

    /// <summary>
    /// Stops a PanIH in the current interaction handler when the mouse reaches the border; nothing
    /// happens when none is present.
    /// </summary>
    protected override void MouseEnteredBorder()
    {
      ChartCanvas canvas = _CanvasContainer.Canvas;
      InteractionHandler ihandler = canvas.ViewHandler.CurrentInteractionHandler;
      PanIH ih = (PanIH)ihandler.Get(typeof(PanIH));
      if (ih != null)
      {
        ih.Stop();
      }
    }

    /// <summary>
    /// Home, End, PageUp and PageDown browse the selected route, after which the controller
    /// prepares context B. Other keys return false unless the base handled them.
    /// </summary>
    public override bool AppKey(Keys keyCode)
    {
      bool handled = base.AppKey(keyCode); 
      if (!handled)
      {        
        bool retVal = false;

        int adj = 0;
        switch (keyCode)
        {
            case Keys.Home:
                // Home and End pass very large offsets, int.MinValue / 2 = -1073741824 and
                // int.MaxValue / 2 = 1073741823, while PageUp and PageDown step by -1 and 1.
                adj = int.MinValue / 2;
                break;
            case Keys.End:
                adj = int.MaxValue / 2;
                break;

            case Keys.PageUp:
                adj = -1;
                break;
            case Keys.PageDown:
                adj = 1;
                break;
        }

        if (adj != 0)
        {
            var chartViewHandler = (ChartViewHandler)_CanvasContainer.Canvas.ViewHandler;
          chartViewHandler.BrowseSelectedRoute(adj);
          ((ChartController) Controller).PrepareContextB();
          retVal = true;
        }

        return retVal;
      }
      else return true;
    }

    #region action when click on the mouse in Info bar
    void _InfoBar_PanelClick(object sender, StatusBarPanelClickEventArgs e)
    {
      // Only clicks on the position panel are acted on, and the container handles them.
      if (e.StatusBarPanel == pnlPosition)
      {
        _CanvasContainer.HandlePositionClick();
      }
    }
    #endregion
    #endregion

    #region IRangeBearingInfo

    /// <summary>
    /// The IRangeBearingInfo members forward to the ChartController; both bearings are write-only.
    /// </summary>
    public void SetRange(Distance range, bool cumulative)
    {
        ((ChartController)Controller).SetRange(range, cumulative);
    }

    public Angle BearingTo
    {
      set { ((ChartController)Controller).SetBearingTo(value); }
    }
    public Angle BearingFrom
    {
      set { ((ChartController)Controller).SetBearingFrom(value); }
    }
    #endregion
    #region IApplicationPane AppUIModeChanged

    /// <summary>
    /// Tells the view handler whether menu mode is on. In menu mode, focus returns to the current
    /// menu panel's last focused control; otherwise focus is cleared.
    /// </summary>
    public override void AppUIModeChanged(UIMode newMode)
    {
      var canvas = _CanvasContainer.Canvas;
      canvas.ViewHandler.SetMenuMode(newMode == UIMode.Menu);

      bool menuMode = (newMode == UIMode.Menu);
      if (menuMode)
      {
        _PaneFocusManager.SetFocus(_ApplicationMenu.CurrentPanel.LastFocus);
      }
      else
      {
        _PaneFocusManager.SetFocus(null);
      }
    }
    #endregion
    /// <summary>
    /// The main menu counts as shown only when no subpanel is open.
    /// </summary>
    protected override bool ShowsMainMenu()
    {
      return _CanvasContainer.Canvas.ViewHandler.Depth == 1 // only main menu has depth 1, as the 0 is the underlying modal interaction handler!
        && !_ApplicationMenu.HasSubpanel
        ;
    }

    #region control focus
    /// <summary>
    /// With open dialogs the base decides focus. Otherwise only the application menu is focusable,
    /// navigated vertically, and its focus is initialized.
    /// </summary>
    protected override void SetFocusableControls()
    {
      if (HasOpenDialogs)
      {
        base.SetFocusableControls();
      }
      else
      {
        _PaneFocusManager.SetPolicy(new FocusPolicy1DVertical());
        _PaneFocusManager.SetFocusableControls(true, _ApplicationMenu);
        _ApplicationMenu.InitFocus();
      }
    }

    public override Torrimex.Obdatra.UICanvas.Canvas GetCanvas() {
      return _CanvasContainer.Canvas;
    }

    #endregion control focus
  }
}
