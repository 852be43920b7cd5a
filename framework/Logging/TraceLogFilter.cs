/*
 * One shared filter writes messages to Trace under the category "Obdatra", letting through what
 * its TraceSwitch level allows; like any TraceSwitch, its level can be set in the application's
 * configuration.
 */
using System.Diagnostics;
using System.Globalization;

namespace Torrimex.Obdatra.Logging
{
    /// <summary>Writes to System.Diagnostics.Trace what its switch lets through (switch "Obdatra", default Warning).</summary>
    public class TraceLogFilter
    {
        private readonly TraceSwitch _Switch = new TraceSwitch("Obdatra", "Obdatra trace output", "Warning");

        private TraceLogFilter()
        {
        }

        private static readonly TraceLogFilter _Default = new TraceLogFilter();
        public static TraceLogFilter Default
        {
            get { return _Default; }
        }

        public TraceSwitch TraceSwitch { get { return _Switch; } }

        /// <summary>Written unless tracing is off (the caller has chosen the level).</summary>
        public void WriteLine(string message)
        {
            if (_Switch.Level != TraceLevel.Off)
            {
                Trace.WriteLine(message, _Switch.DisplayName);
            }
        }

        public void WriteLine(string format, params object[] args)
        {
            WriteLine(Text(format, args));
        }

        public void WriteLine(TraceLevel level, string format, params object[] args)
        {
            // Levels rank Off < Error < Warning < Info < Verbose; with the switch at Warning, Info
            // is dropped and Error is written under "Obdatra Error".
            if (level != TraceLevel.Off && level <= _Switch.Level)
            {
                Trace.WriteLine(Text(format, args), _Switch.DisplayName + " " + level);
            }
        }

        private static string Text(string format, object[] args)
        {
            // Without arguments the text is written as is, so braces in a plain message cause no
            // FormatException.
            return args.Length == 0 ? format : string.Format(CultureInfo.InvariantCulture, format, args);
        }
    }
}
