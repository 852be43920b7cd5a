/*
 * Immutable description of one quantity's display unit, which only this assembly can create. It
 * holds the unit's name, the symbol appended after the number, the factor that multiplies the SI
 * value, and the number format used when the caller gives none.
 */
namespace Torrimex.Obdatra.Common.UnitConversion
{
    /// <summary>The display unit of one quantity: its name, symbol, factor from the SI value and default number format.</summary>
    public class UnitInfo
    {
        internal UnitInfo(string name, string symbol, double factor, string numberFormat)
        {
            _CurrentDisplayUnit = name;
            _Symbol = symbol;
            _Factor = factor;
            _NumberFormat = numberFormat;
        }

        /// <summary>
        /// Outside callers can read only the unit's name; the symbol, factor and format stay
        /// internal to the formatter.
        /// </summary>
        private readonly string _CurrentDisplayUnit;
        public string CurrentDisplayUnit
        {
            get { return _CurrentDisplayUnit; }
        }

        private readonly string _Symbol;
        internal string Symbol
        {
            get { return _Symbol; }
        }

        private readonly double _Factor;
        internal double Factor
        {
            get { return _Factor; }
        }

        private readonly string _NumberFormat;
        internal string NumberFormat
        {
            get { return _NumberFormat; }
        }
    }
}
