using System;
using Torrimex.Obdatra.Applications.Common;

namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>
    /// Where the keys go: to the soft-key menu (Menu) or to the pane's chart (Pane, the start).
    /// </summary>
    public class UIModeHandler
    {
        public event Action<UIMode> ModeChanged;

        public UIMode Mode { get; private set; } = UIMode.Pane;

        public void SetMenuModeAndNotify()
        {
            SetModeAndNotify(UIMode.Menu);
        }

        public void SetPaneModeAndNotify()
        {
            SetModeAndNotify(UIMode.Pane);
        }

        private void SetModeAndNotify(UIMode mode)
        {
            Mode = mode;
            ModeChanged?.Invoke(mode);
        }
    }
}
