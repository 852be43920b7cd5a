using System;

namespace Torrimex.Obdatra.Common.UnitConversion
{
    public class NauticalFormatProvider : System.IFormatProvider, System.ICustomFormatter
    {
        public static NauticalFormatProvider Instance { get; }
        public static string DistFmt(double meters) { throw new NotImplementedException(); }
        public UnitInfo GetUnitInfo(string quantity) { throw new NotImplementedException(); }
        public string Format(string format, object arg, IFormatProvider formatProvider) { throw new NotImplementedException(); }
        public object GetFormat(Type formatType) { throw new NotImplementedException(); }
    }
}
