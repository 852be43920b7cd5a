/*
 * Contract for a disposable tide diagram of one station, shown for a UTC time and redrawn on
 * request.
 */
using System;

namespace Torrimex.Obdatra.Applications.AbstractChart
{
    public interface ITideDiagram : System.IDisposable
    {
        DateTime CurrentUtc { get; set; }
        Guid StationID { get; set; }
        bool OutputUtc { get; set; }
        string StationName { get; }
        void Redraw();
        void SetDate(DateTime date);
        DateTime GetStationDateTime(bool corrected, out double time);
    }
}
