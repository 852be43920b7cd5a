/*
 * The small distance units are numbered from 1, so the enum's default of 0 names none of them.
 */
namespace Torrimex.Obdatra.Common.UnitConversion
{
    public enum DistanceUnitsSmall
    {
        Yards = 1,
        Feet = 2,
        Meters = 3
    }
}
