/*
 * Format provider for string.Format: GetFormat offers this object as ICustomFormatter, so every
 * placeholder goes through Format. Format expands "aislong" for ships and safety messages and
 * otherwise leaves the value to its own formatting.
 */
using System;
using System.Globalization;
using Torrimex.Obdatra.Common.UnitConversion;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Obdatra.SharedLocalModules.AIS
{
    /// <summary>
    /// Formats AIS ships and safety messages: "aislong" gives the details text (one item a line).
    /// </summary>
    public class AISFormatProvider : System.IFormatProvider, System.ICustomFormatter
    {
        public AISFormatProvider() { }

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            // "aislong" with any other argument type falls through to the general path below.
            if (format == "aislong")
            {
                var ship = arg as AISRemoteShipInfo;
                if (ship != null)
                    return ShipDetails(ship);
                var message = arg as AISSafetyMessage;
                if (message != null)
                    return MessageDetails(message);
            }
            var formattable = arg as IFormattable;
            // Other values use their IFormattable form with the current culture, else
            // Convert.ToString, which gives an empty string for null.
            return formattable != null ? formattable.ToString(format, CultureInfo.CurrentCulture) : Convert.ToString(arg);
        }

        public object GetFormat(Type formatType)
        {
            return formatType == typeof(ICustomFormatter) ? this : null;
        }

        private static string PositionText(AISRemoteShipInfo ship)
        {
            // A ship with no position shows "-" in place of coordinates.
            if (ship.Position == null)
                return "-";
            return string.Format(NauticalFormatProvider.Instance, "{0:ns.Latitude} {1:ns.Longitude}", ship.Position.Value.LatDeg, ship.Position.Value.LonDeg);
        }

        private static string ShipDetails(AISRemoteShipInfo ship)
        {
            // Five lines of translated label and value; course in degrees and speed in metres per
            // second go through NauticalFormatProvider's format codes.
            return string.Format(NauticalFormatProvider.Instance,
                "{0}: {1}\n{2}: {3}\n{4}: {5}\n{6}: {7:ns.Bearing.Var.Pos+u[000]}\n{8}: {9:ns.Speed.+u[0.0]}",
                LT.Get("Name"), ship.Name, LT.Get("MMSI"), ship.ID, LT.Get("Position"), PositionText(ship),
                LT.Get("COG"), ship.Course.InDeg, LT.Get("SOG"), ship.Speed.InMetersPerSecond);
        }

        private static string MessageDetails(AISSafetyMessage message)
        {
            // Invariant culture keeps the timestamp in fixed digits; a blank line separates the
            // header from the message text.
            return string.Format(CultureInfo.InvariantCulture, "{0}: {1}\n{2}: {3:yyyy-MM-dd HH:mm} UTC\n\n{4}",
                LT.Get("MMSI"), message.ID, LT.Get("Time"), message.UtcTime, message.Text);
        }
    }
}
