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
            ID = id;
            UtcTime = utcTime;
            Text = text;
        }

        public int ID { get; }
        public string Key { get; internal set; }
        public DateTime UtcTime { get; }
        public string Text { get; }
    }
}
