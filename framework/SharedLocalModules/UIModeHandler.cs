using System;

namespace Torrimex.Obdatra.SharedLocalModules
{
    public class UIModeHandler
    {
        public void SetMenuModeAndNotify() { }
        public void SetPaneModeAndNotify() { }
    }
}
