/*
 * The large distance units are numbered from 1, so the enum's default of 0 names none of them.
 */
namespace Torrimex.Obdatra.Common.UnitConversion
{
    public enum DistanceUnitsLarge
    {
        NauticalMiles = 1,
        Miles = 2,
        Kms = 3
    }
}
