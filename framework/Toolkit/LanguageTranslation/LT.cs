using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Torrimex.Toolkit.LanguageTranslation
{
    /// <summary>
    /// English texts: a key found in Strings.txt ("key=text" lines) gets that text; keys starting
    /// with "_" must be there; any other key is its own text. "|" in a text marks a line break.
    /// </summary>
    public static class LT
    {
        private static readonly Dictionary<string, string> _Texts = Load();

        public static IFormatProvider NumberFmt { get { return NumberFormatInfo.InvariantInfo; } }

        public static string Get(string key)
        {
            string text;
            if (_Texts.TryGetValue(key, out text))
            {
                return text;
            }
            if (key.StartsWith("_", StringComparison.Ordinal))
            {
                throw new KeyNotFoundException("No text for " + key);
            }
            return key;
        }

        private static Dictionary<string, string> Load()
        {
            Dictionary<string, string> texts = new Dictionary<string, string>();
            using (Stream stream = typeof(LT).Assembly.GetManifestResourceStream(typeof(LT), "Strings.txt"))
            using (StreamReader reader = new StreamReader(stream))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    int split = line.IndexOf('=');
                    if (split > 0)
                    {
                        texts[line.Substring(0, split)] = line.Substring(split + 1);
                    }
                }
            }
            return texts;
        }
    }
}
