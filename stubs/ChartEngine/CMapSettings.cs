using System;

namespace Torrimex.Obdatra.Applications.Chart.CMap
{
    public class CMapSettings
    {
        public void ApplyFixedSettings() { }
    }
}
