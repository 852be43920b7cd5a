// Reader for the small data files the chart engine and device stand-ins ship with (embedded text resources).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.Stubs
{
    internal static class StubData
    {
        /// <summary>
        /// The '|'-separated fields of each line of the named data file; blank lines and lines starting with '#' are skipped.
        /// </summary>
        public static List<string[]> Records(string fileName)
        {
            Assembly assembly = typeof(StubData).Assembly;
            string name = Array.Find(assembly.GetManifestResourceNames(), delegate(string n) { return n.EndsWith(fileName, StringComparison.Ordinal); });
            List<string[]> records = new List<string[]>();
            using (StreamReader reader = new StreamReader(assembly.GetManifestResourceStream(name)))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.Length > 0 && line[0] != '#')
                    {
                        records.Add(line.Split('|'));
                    }
                }
            }
            return records;
        }

        public static double Number(string text)
        {
            return double.Parse(text, CultureInfo.InvariantCulture);
        }

        public static GlobePoint Position(string lat, string lon)
        {
            return new GlobePoint(Angle.Deg(Number(lat)), Angle.Deg(Number(lon)));
        }
    }
}
