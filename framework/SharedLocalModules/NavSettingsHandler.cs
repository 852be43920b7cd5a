using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>
    /// Navigation settings: the speed route times are reckoned at, and the guard zone ahead of
    /// the vessel (as far as it goes in LookAheadTime, GuardZoneHalfAngle to each side).
    /// </summary>
    public class NavSettingsHandler
    {
        private Speed _CruisingSpeed = Speed.Knots(10);
        public Speed CruisingSpeed
        {
            get { return _CruisingSpeed; }
            set { _CruisingSpeed = value; }
        }

        private Angle _GuardZoneHalfAngle = Angle.Deg(15);
        public Angle GuardZoneHalfAngle
        {
            get { return _GuardZoneHalfAngle; }
            set { _GuardZoneHalfAngle = value; }
        }

        private Duration _LookAheadTime = Duration.Seconds(6 * 60);
        public Duration LookAheadTime
        {
            get { return _LookAheadTime; }
            set { _LookAheadTime = value; }
        }
    }
}
