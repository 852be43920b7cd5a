using Torrimex.Obdatra.Common.UI;
using Torrimex.Obdatra.UI;

namespace Torrimex.Obdatra.Applications.Common
{
    /// <summary>
    /// Base of an application's controller: its pane, the set-up of its menus and dialogs, and the slider
    /// protocol (a slider key opened starts the slider, its values stream while it is active, Cancel ends it).
    /// </summary>
    public class ControllerBase : System.IDisposable
    {
        protected PaneBaseControl _pane;
        private bool _SliderActive;

        protected void StartSlider()
        {
            _SliderActive = true;
        }

        protected void CancelSlider()
        {
            _SliderActive = false;
        }

        /// <summary>False for a value that arrives after the slider was cancelled.</summary>
        protected bool SliderStillActive(ValueChangedEventArgs e)
        {
            return _SliderActive;
        }

        /// <summary>Opens the slider key at the value.</summary>
        protected void InitSlider(MultiButton button, float value)
        {
            button.SliderValue = value;
            StartSlider();
        }

        public virtual void SetUpDialogs(MenuController menuController)
        {
        }

        public virtual void SetUpApplicationMenu(MenuController menuController)
        {
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                _pane = null;
        }
    }
}
