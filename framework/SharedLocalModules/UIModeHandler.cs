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
            if (ModeChanged != null)
            {
                ModeChanged(UIMode.Menu);
            }
        }

        public void SetPaneModeAndNotify()
        {
            if (ModeChanged != null)
            {
                ModeChanged(UIMode.Pane);
            }
        }
    }
}
