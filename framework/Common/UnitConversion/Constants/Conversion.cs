using System;

namespace Torrimex.Obdatra.Common.UnitConversion.Constants
{
    public class Conversion
    {
        public static string DegreesSymbol { get; }
        public static float BytesToPercentage(byte value) { throw new NotImplementedException(); }
        public static byte PercentageToByte(float percentage) { throw new NotImplementedException(); }
    }
}
