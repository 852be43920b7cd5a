/*
 * Serves as a custom formatter for string.Format through one shared instance. Format splits an
 * "ns." specifier into a quantity, an optional "+u" unit flag and an optional bracketed number
 * format. Latitude, Longitude and TimeLocal have their own paths. Other quantities come from a
 * fixed table of UnitInfo that scales the SI value and supplies the symbol and the default number
 * format. DistFmt chooses a complete composite format for a distance according to its size.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.Common.UnitConversion
{
    /// <summary>
    /// Formats nautical quantities given in SI units (metres, m/s, degrees, °C, UTC DateTime) with
    /// specifiers "ns.Quantity[.Modifier...][.]+u[number format]": "+u" appends the unit, the
    /// bracketed part formats the number. Quantities: Latitude, Longitude, Bearing, DistanceLarge,
    /// DistanceSmall, Speed, Depth, Temperature, TimeLocal. Other specifiers format invariantly.
    /// </summary>
    public class NauticalFormatProvider : IFormatProvider, ICustomFormatter
    {
        private const string Prefix = "ns.";
        /// <summary>
        /// A tenth of a nautical mile is 185.2 m; distances below it are shown in metres.
        /// </summary>
        private const double SmallDistanceLimit = 0.1 * 1852.0;

        /// <summary>
        /// Factor multiplies the SI value, so 5 m/s × 3600/1852 ≈ 9.72 knots, which shows as "9.7"
        /// by default.
        /// </summary>
        private static readonly Dictionary<string, UnitInfo> _Units = new Dictionary<string, UnitInfo>
        {
            { "DistanceLarge", new UnitInfo("NauticalMiles", " nm", 1.0 / 1852.0, "0.00") },
            { "DistanceSmall", new UnitInfo("Meters", " m", 1.0, "0") },
            { "Speed", new UnitInfo("Knots", " kn", 3600.0 / 1852.0, "0.0") },
            { "Depth", new UnitInfo("Meters", " m", 1.0, "0.0") },
            { "Temperature", new UnitInfo("Celsius", " °C", 1.0, "0") },
            { "Bearing", new UnitInfo("Degrees", "°", 1.0, "000") }
        };

        private static readonly NauticalFormatProvider _Instance = new NauticalFormatProvider();
        public static NauticalFormatProvider Instance
        {
            get { return _Instance; }
        }

        /// <summary>The format ("{0:ns...}") that shows a distance of this size.</summary>
        public static string DistFmt(double meters)
        {
            // 100 m gives "100 m". 500 m gives 0.26998 nm, shown as "0.27 nm". 20000 m is at least
            // 10 nm and gives "10.8 nm" with one decimal.
            if (meters < SmallDistanceLimit)
            {
                return "{0:ns.DistanceSmall.+u[0]}";
            }
            if (meters < 10 * 1852.0)
            {
                return "{0:ns.DistanceLarge.+u[0.00]}";
            }
            return meters < 100 * 1852.0 ? "{0:ns.DistanceLarge.+u[0.0]}" : "{0:ns.DistanceLarge.+u[0]}";
        }

        public UnitInfo GetUnitInfo(string quantity)
        {
            return _Units[quantity];
        }

        public object GetFormat(Type formatType)
        {
            return formatType == typeof(ICustomFormatter) ? this : null;
        }

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            // Without the "ns." prefix, the value is formatted with invariant culture as an
            // IFormattable, or else converted to a string.
            if (format == null || !format.StartsWith(Prefix, StringComparison.Ordinal))
            {
                IFormattable formattable = arg as IFormattable;
                return formattable != null ? formattable.ToString(format, CultureInfo.InvariantCulture) : Convert.ToString(arg, CultureInfo.InvariantCulture);
            }
            int open = format.IndexOf('[');
            string spec = open < 0 ? format : format.Substring(0, open);
            // The number format is the text between the first "[" and the next "]". A "[" with no
            // "]" makes the length negative and Substring throws.
            string number = open < 0 ? null : format.Substring(open + 1, format.IndexOf(']', open) - open - 1);
            // Only the part before "[" is checked. For "ns.Speed.+u[0.0]" the spec is
            // "ns.Speed.+u", so withUnit is true, and the quantity is "Speed", the text up to the
            // first "." or "+".
            bool withUnit = spec.EndsWith("+u", StringComparison.Ordinal);
            string quantity = spec.Substring(Prefix.Length).Split('.', '+')[0];
            switch (quantity)
            {
                case "Latitude":
                    // Latitude and Longitude ignore both the unit flag and any number format.
                    return LatLon(Convert.ToDouble(arg, CultureInfo.InvariantCulture), "00", "NS");
                case "Longitude":
                    return LatLon(Convert.ToDouble(arg, CultureInfo.InvariantCulture), "000", "EW");
                case "TimeLocal":
                    // The argument must be a DateTime, and ToLocalTime treats one of unspecified
                    // kind as UTC. The default format puts the date and the time on two lines, and
                    // "+u" appends " LT".
                    DateTime local = ((DateTime)arg).ToLocalTime();
                    return local.ToString(number != null ? number : "yyyy-MM-dd\nHH:mm", CultureInfo.InvariantCulture) + (withUnit ? " LT" : "");
            }
            UnitInfo unit;
            if (!_Units.TryGetValue(quantity, out unit))
            {
                // An unknown quantity throws FormatException instead of being formatted
                // invariantly.
                throw new FormatException("Unknown format " + format);
            }
            double value = Convert.ToDouble(arg, CultureInfo.InvariantCulture) * unit.Factor;
            if (number == null)
            {
                number = unit.NumberFormat;
            }
            // Bearings need their own rounding so that a value close to 360 does not show as
            // "360".
            string text = quantity == "Bearing" ? Bearing(value, number) : value.ToString(number, CultureInfo.InvariantCulture);
            return withUnit ? text + unit.Symbol : text;
        }

        /// <summary>A bearing in [0, 360) as it rounds in the given format ("360" shows as "000").</summary>
        private static string Bearing(double degrees, string number)
        {
            // The angle is brought into [0, 360) before formatting. If it still rounds to 360, as
            // 359.7 does with "000", it is shown as zero.
            Angle bearing = Angle.Deg(degrees);
            bearing.To360();
            string text = bearing.InDeg.ToString(number, CultureInfo.InvariantCulture);
            return double.Parse(text, CultureInfo.InvariantCulture) >= 360.0 ? 0.0.ToString(number, CultureInfo.InvariantCulture) : text;
        }

        /// <summary>Degrees and minutes to three decimals with the hemisphere letter, e.g. 052°04.500'W.</summary>
        private static string LatLon(double degrees, string degreeFormat, string hemispheres)
        {
            // Rounding to thousandths of a minute happens before the degrees are split off, so a
            // carry reaches the degrees: 10.99999999° becomes 660.000 minutes, shown as
            // 11°00.000'. For example, -52.075 longitude gives 3124.5 minutes, whole 52 and 4.5
            // left over, shown as 052°04.500'W; zero and positive values take N or E.
            double minutes = Math.Round(Math.Abs(degrees) * 60.0, 3);
            double whole = Math.Floor(minutes / 60.0);
            return string.Format(CultureInfo.InvariantCulture, "{0}°{1:00.000}'{2}", whole.ToString(degreeFormat, CultureInfo.InvariantCulture),
                minutes - whole * 60.0, hemispheres[degrees < 0 ? 1 : 0]);
        }
    }
}
