using System;

namespace Torrimex.Obdatra.SharedLocalModules.AIS
{
    public class AISFormatProvider : System.IFormatProvider, System.ICustomFormatter
    {
        public AISFormatProvider() { }
        public string Format(string format, object arg, IFormatProvider formatProvider) { throw new NotImplementedException(); }
        public object GetFormat(Type formatType) { throw new NotImplementedException(); }
    }
}
