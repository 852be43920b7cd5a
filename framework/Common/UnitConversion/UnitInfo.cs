using System;

namespace Torrimex.Obdatra.Common.UnitConversion
{
    public class UnitInfo
    {
        public string CurrentDisplayUnit { get; }
    }
}
