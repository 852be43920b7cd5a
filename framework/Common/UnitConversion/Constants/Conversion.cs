using System;

namespace Torrimex.Obdatra.Common.UnitConversion.Constants
{
    public class Conversion
    {
        public static string DegreesSymbol { get { return "°"; } }

        /// <summary>A device byte (0..255) as a whole percentage (0..100), as the radar reports it.</summary>
        public static float BytesToPercentage(byte value)
        {
            return (float)Math.Round(value * 100f / 255f);
        }

        public static byte PercentageToByte(float percentage)
        {
            return (byte)Math.Round(percentage * 255f / 100f);
        }
    }
}
