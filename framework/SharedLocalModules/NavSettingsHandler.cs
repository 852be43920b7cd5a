using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>
    /// Navigation settings: the speed route times are reckoned at, and the guard zone ahead of
    /// the vessel (as far as it goes in LookAheadTime, GuardZoneHalfAngle to each side).
    /// </summary>
    public class NavSettingsHandler
    {
        public Speed CruisingSpeed { get; set; } = Speed.Knots(10);

        public Angle GuardZoneHalfAngle { get; set; } = Angle.Deg(15);

        public Duration LookAheadTime { get; set; } = Duration.Seconds(6 * 60);
    }
}
