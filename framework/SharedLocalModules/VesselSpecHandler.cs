namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>
    /// The own vessel's dimensions, in metres, as shown and edited in the properties form.
    /// </summary>
    public class VesselSpecHandler
    {
        public double Length { get; set; } = 12;

        public double Beam { get; set; } = 4;

        public double Draught { get; set; } = 1.5;
    }
}
