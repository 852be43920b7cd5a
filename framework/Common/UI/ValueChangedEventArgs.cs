namespace Torrimex.Obdatra.Common.UI
{
    public class ValueChangedEventArgs : System.EventArgs
    {
        public ValueChangedEventArgs(float newValue)
        {
            NewValue = newValue;
        }

        public float NewValue { get; private set; }
    }
}
