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

        public void SetMenuModeAndNotify()
        {
            ModeChanged?.Invoke(UIMode.Menu);
        }

        public void SetPaneModeAndNotify()
        {
            ModeChanged?.Invoke(UIMode.Pane);
        }
    }
}
