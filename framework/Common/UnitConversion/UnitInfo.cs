namespace Torrimex.Obdatra.Common.UnitConversion
{
    /// <summary>The display unit of one quantity: its name, symbol, factor from the SI value and default number format.</summary>
    public class UnitInfo
    {
        internal UnitInfo(string name, string symbol, double factor, string numberFormat)
        {
            CurrentDisplayUnit = name;
            Symbol = symbol;
            Factor = factor;
            NumberFormat = numberFormat;
        }

        public string CurrentDisplayUnit { get; }

        internal string Symbol { get; }

        internal double Factor { get; }

        internal string NumberFormat { get; }
    }
}
