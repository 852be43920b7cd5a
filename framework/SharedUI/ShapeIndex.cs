namespace Torrimex.Obdatra.SharedUI
{
    /// <summary>
    /// The index of the shape a BoatShapeSelector draws; whoever owns the setting changes Value.
    /// </summary>
    public class ShapeIndex
    {
        public ShapeIndex(int index)
        {
            Value = index;
        }

        private int _Value;
        public int Value
        {
            get { return _Value; }
            set { _Value = value; }
        }
    }
}
