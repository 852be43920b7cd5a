/*
 * Publishes an exception by writing it at error level to the default trace log filter.
 */
using System;
using System.Diagnostics;
using Torrimex.Obdatra.Logging;

namespace Torrimex.Toolkit.ExceptionManagement
{
    public static class ExceptionManager
    {
        public static void Publish(Exception ex)
        {
            TraceLogFilter.Default.WriteLine(TraceLevel.Error, "{0}", ex);
        }
    }
}
