using System;

namespace Torrimex.Toolkit.LanguageTranslation
{
    public static class LT
    {
        public static string Get(string key) { throw new NotImplementedException(); }
        public static IFormatProvider NumberFmt { get; }
    }
}
