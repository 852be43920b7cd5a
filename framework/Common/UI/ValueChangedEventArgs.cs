/*
 * Carries a single float, the new value, fixed at construction and read-only, to value-changed
 * handlers.
 */
namespace Torrimex.Obdatra.Common.UI
{
    public class ValueChangedEventArgs : System.EventArgs
    {
        public ValueChangedEventArgs(float newValue)
        {
            _NewValue = newValue;
        }

        private readonly float _NewValue;
        public float NewValue
        {
            get { return _NewValue; }
        }
    }
}
