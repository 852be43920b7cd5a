using System;
using System.Globalization;
using System.IO;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>
    /// Reads an NMEA 0183 file sentence by sentence: RMC gives the position fix, speed and course over ground,
    /// HDT the heading, DPT the depth (below the surface when the transducer's offset is positive), MTW the water
    /// temperature. Sentences without a matching checksum or with bad fields are skipped.
    /// </summary>
    public class NMEAReader
    {
        private readonly string[] _Lines;
        private int _Next;

        public NMEAReader(string path)
        {
            _Lines = File.ReadAllLines(path);
        }

        /// <summary>
        /// Hands the sentences up to and including the next position fix to the voyage, going round to the start
        /// after the last line; false when the file holds no fix.
        /// </summary>
        public bool ReplayNext(VoyageHandler voyage)
        {
            for (int read = 0; read < _Lines.Length; read++)
            {
                string[] f = Fields(_Lines[_Next]);
                _Next = (_Next + 1) % _Lines.Length;
                double value, sog, cog;
                if (f == null)
                {
                    continue;
                }
                if (f[0].EndsWith("HDT") && f.Length >= 3 && f[2] == "T" && Number(f[1], out value))
                {
                    voyage.SetHeading(Angle.Deg(value));
                }
                else if (f[0].EndsWith("DPT") && f.Length >= 3 && Number(f[1], out value))
                {
                    double offset;
                    voyage.Depth = Depth.Meters(value + (Number(f[2], out offset) && offset > 0 ? offset : 0));
                }
                else if (f[0].EndsWith("MTW") && f.Length >= 3 && f[2] == "C" && Number(f[1], out value))
                {
                    voyage.WaterTemperature = Temperature.Celsius(value);
                }
                else if (f[0].EndsWith("RMC") && f.Length >= 10)
                {
                    bool valid = f[2] == "A";
                    double lat, lon;
                    GlobePoint pos = voyage.Position;
                    if (Coordinate(f[3], f[4], "NS", 90, out lat) && Coordinate(f[5], f[6], "EW", 180, out lon))
                    {
                        pos = new GlobePoint(Angle.Deg(lat), Angle.Deg(lon));
                    }
                    else if (valid)
                    {
                        continue;
                    }
                    Vector? ground = Number(f[7], out sog) && Number(f[8], out cog) ? new Vector(Angle.Deg(cog), Speed.Knots(sog)) : (Vector?)null;
                    voyage.SetFix(pos, valid, ground);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The comma-separated fields of a "$address,...*hh" sentence (the address first), or null when the form
        /// or the checksum is wrong.
        /// </summary>
        public static string[] Fields(string sentence)
        {
            sentence = sentence.Trim();
            int star = sentence.Length - 3;
            int sum;
            if (star < 6 || sentence[0] != '$' || sentence[star] != '*'
                || !int.TryParse(sentence.Substring(star + 1), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out sum)
                || sum != Checksum(sentence.Substring(1, star - 1)))
            {
                return null;
            }
            string[] fields = sentence.Substring(1, star - 1).Split(',');
            return fields[0].Length == 5 ? fields : null;
        }

        /// <summary>
        /// A valid RMC sentence for the position at the time (no speed or course).
        /// </summary>
        public static string RMC(DateTime utc, GlobePoint pos)
        {
            string body = string.Format(CultureInfo.InvariantCulture, "GPRMC,{0:HHmmss},A,{1},{2},,,{0:ddMMyy},,",
                utc, Coordinate(pos.LatDeg, "00", "NS"), Coordinate(pos.LonDeg, "000", "EW"));
            return string.Format("${0}*{1:X2}", body, Checksum(body));
        }

        private static int Checksum(string body)
        {
            int sum = 0;
            foreach (char c in body)
            {
                sum ^= c;
            }
            return sum;
        }

        private static bool Number(string text, out double value)
        {
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        private static bool Coordinate(string text, string hemisphere, string hemispheres, double limit, out double degrees)
        {
            double value;
            degrees = 0;
            int side = hemisphere.Length == 1 ? hemispheres.IndexOf(hemisphere[0]) : -1;
            if (side < 0 || !Number(text, out value) || value < 0)
            {
                return false;
            }
            double whole = Math.Floor(value / 100);
            degrees = (whole + (value - whole * 100) / 60) * (side == 0 ? 1 : -1);
            return whole * 100 + 60 > value && Math.Abs(degrees) <= limit;
        }

        private static string Coordinate(double degrees, string wholeFormat, string hemispheres)
        {
            double minutes = Math.Round(Math.Abs(degrees) * 60, 4);
            double whole = Math.Floor(minutes / 60);
            return whole.ToString(wholeFormat, CultureInfo.InvariantCulture)
                + (minutes - whole * 60).ToString("00.0000", CultureInfo.InvariantCulture) + "," + hemispheres[degrees < 0 ? 1 : 0];
        }
    }
}
