namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>
    /// The own vessel's dimensions, in metres, as shown and edited in the properties form.
    /// </summary>
    public class VesselSpecHandler
    {
        private double _Length = 12;
        public double Length
        {
            get { return _Length; }
            set { _Length = value; }
        }

        private double _Beam = 4;
        public double Beam
        {
            get { return _Beam; }
            set { _Beam = value; }
        }

        private double _Draught = 1.5;
        public double Draught
        {
            get { return _Draught; }
            set { _Draught = value; }
        }
    }
}
