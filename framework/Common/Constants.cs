namespace Torrimex.Obdatra.Common
{
    /// <summary>Lets code that imports Torrimex.Obdatra.Common write Constants.Conversion.X.</summary>
    public static class Constants
    {
        public class Conversion : UnitConversion.Constants.Conversion
        {
        }
    }
}
