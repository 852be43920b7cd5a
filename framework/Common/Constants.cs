using System;
using Torrimex.Obdatra.Common.UnitConversion.Constants;

namespace Torrimex.Obdatra.Common
{
    public static class Constants
    {
        public class Conversion : global::Torrimex.Obdatra.Common.UnitConversion.Constants.Conversion
        {
        }
    }
}
