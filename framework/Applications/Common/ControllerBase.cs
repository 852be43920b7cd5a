using System;
using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.UI;

namespace Torrimex.Obdatra.Applications.Common
{
    public class ControllerBase : System.IDisposable
    {
        protected PaneBaseControl _pane;
        protected void StartSlider() { }
        protected void CancelSlider() { }
        protected bool SliderStillActive(ValueChangedEventArgs e) { throw new NotImplementedException(); }
        protected void InitSlider(MultiButton button, float value) { }
        public virtual void SetUpDialogs(MenuController menuController) { }
        public virtual void SetUpApplicationMenu(MenuController menuController) { }
        public void Dispose() { }
        protected virtual void Dispose(bool disposing) { }
    }
}
