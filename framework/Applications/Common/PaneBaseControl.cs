using System;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.Theme;
using Torrimex.Obdatra.UI;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.Applications.Common
{
    public class PaneBaseControl : System.Windows.Forms.UserControl
    {
        public PaneBaseControl() { }
        protected Panel pnlPane;
        public ObdatraPanel pnlMenus;
        protected Panel pnlBorderLeft;
        protected Panel pnlBorderRight;
        protected Panel pnlBorderTop;
        protected Panel pnlBorderBottom;
        protected HelpProvider _HelpProvider;
        protected SoftKeyMenu _ApplicationMenu;
        protected PaneFocusManager _PaneFocusManager;
        protected ObdatraTheme _currentTheme;
        public SoftKeyMenu ApplicationMenu { get; set; }
        public ControllerBase Controller { get; set; }
        public ObdatraTheme CurrentTheme { get; }
        public Point DialogLocation { get; }
        public bool HasOpenDialogs { get; }
        public int OpenDialogCount { get; }
        public NavDialog TopDialog { get; }
        public string PaneSubType { get; set; }
        public bool Available { get; }
        public bool BorderVisible { get; }
        public void RegisterDialog(NavDialog dialog) { }
        public void OpenDialog(string key) { }
        public void CloseDialog() { }
        public void CloseDialog(bool last) { }
        public void CloseAllDialogs() { }
        public bool IsDialogOnStack(string key) { throw new NotImplementedException(); }
        public bool IsDialogOnTop(string key) { throw new NotImplementedException(); }
        public NavDialog GetNavDialog(string key) { throw new NotImplementedException(); }
        public void ShowMessage(string message, string title, string button1, string button2) { }
        public void ShowMessage(string message, string title, string button1, string button2, NavMessageResponseDelegate response) { }
        public void ShowMessageReturn(string message, string title) { }
        public virtual bool CacheThisPane { get; }
        public virtual void ActivatePane() { }
        public virtual void DeactivatePane() { }
        public virtual void EndProcessing() { }
        public virtual void PaneHasResized() { }
        protected virtual void RefreshTheme() { }
        public virtual void ShowTestValuesInputform() { }
        public virtual void Cleanup() { }
        public virtual void NotifyDisplay() { }
        public virtual void NotifyAlarms() { }
        public virtual void ShowBoat() { }
        public virtual void NotifyEventMark() { }
        public virtual void NotifyMOB() { }
        public virtual bool ZoomEvent(Keys keyCode) { throw new NotImplementedException(); }
        public virtual bool PanEvent(Keys keyCode) { throw new NotImplementedException(); }
        public virtual void PanEventEnd() { }
        protected virtual void MouseEnteredBorder() { }
        public virtual bool AppKey(Keys keyCode) { throw new NotImplementedException(); }
        public virtual void AppUIModeChanged(UIMode newMode) { }
        protected virtual bool ShowsMainMenu() { throw new NotImplementedException(); }
        protected virtual void SetFocusableControls() { }
        public virtual Canvas GetCanvas() { throw new NotImplementedException(); }
    }
}
