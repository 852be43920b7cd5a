// Stand-in for a C-Map tide station: position, UTC offset and harmonic constants, with the tide height they predict.
using System;
using System.Security.Cryptography;
using System.Text;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.SharedLocalModules
{
    public class TidePosition
    {
        // Angular speeds (degrees per hour) of the M2, S2, K1 and O1 constituents.
        private static readonly double[] Speeds = { 28.9841042, 30.0, 15.0410686, 13.9430356 };
        private static readonly DateTime Epoch = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private readonly double _MeanLevel;
        private readonly double[] _Constants;

        /// <param name="constants">amplitude (m) and phase (degrees, UTC) of M2, S2, K1 and O1 in turn</param>
        public TidePosition(string name, GlobePoint position, TimeSpan utcOffset, double meanLevel, double[] constants)
        {
            using (MD5 md5 = MD5.Create())
            {
                _ID = new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(name)));
            }
            _Name = name;
            _Position = position;
            _UtcOffset = utcOffset;
            _MeanLevel = meanLevel;
            _Constants = constants;
        }

        private readonly Guid _ID;
        public Guid ID
        {
            get { return _ID; }
        }

        private readonly string _Name;
        public string Name
        {
            get { return _Name; }
        }

        private readonly GlobePoint _Position;
        public GlobePoint Position
        {
            get { return _Position; }
        }

        private readonly TimeSpan _UtcOffset;
        public TimeSpan UtcOffset
        {
            get { return _UtcOffset; }
        }

        /// <summary>
        /// Height of tide (metres above chart datum) at the given UTC time.
        /// </summary>
        public double Height(DateTime utc)
        {
            double hours = (utc - Epoch).TotalHours;
            double height = _MeanLevel;
            for (int i = 0; i < Speeds.Length; i++)
            {
                height += _Constants[2 * i] * Math.Cos(Angle.Deg(Speeds[i] * hours - _Constants[2 * i + 1]).InRad);
            }
            return height;
        }
    }
}
