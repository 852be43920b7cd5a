using System;
using System.Diagnostics;

namespace Torrimex.Obdatra.Logging
{
    public class TraceLogFilter
    {
        public static TraceLogFilter Default { get; }
        public TraceSwitch TraceSwitch { get; }
        public void WriteLine(string message) { }
        public void WriteLine(string format, params object[] args) { }
        public void WriteLine(TraceLevel level, string format, params object[] args) { }
    }
}
