using System;

namespace Torrimex.Obdatra.SharedLocalModules.AIS
{
    /// <summary>
    /// A safety message received by AIS from the ship whose MMSI is ID; Key tells the
    /// messages apart (given by the AIS handler).
    /// </summary>
    public class AISSafetyMessage
    {
        public AISSafetyMessage(int id, DateTime utcTime, string text)
        {
            _ID = id;
            _UtcTime = utcTime;
            _Text = text;
        }

        private readonly int _ID;
        public int ID
        {
            get { return _ID; }
        }

        private string _Key;
        public string Key
        {
            get { return _Key; }
            internal set { _Key = value; }
        }

        private readonly DateTime _UtcTime;
        public DateTime UtcTime
        {
            get { return _UtcTime; }
        }

        private readonly string _Text;
        public string Text
        {
            get { return _Text; }
        }
    }
}
