/*
 * Holds an integer that steps between Min and Max and wraps past either end. A preserved copy lets
 * an edit be confirmed by OK or rolled back by Cancel.
 */
using System;

namespace Torrimex.Obdatra.Applications.Chart
{
    public class UpDownValue : IUpDownValue
    {
        int _PreservedValue;
        int _Value;
        int _Step;
        int _Min;
        int _Max;

        public UpDownValue() : this(0,0,0,0)
        {
        }

        public UpDownValue(int preserved, int step, int min, int max)
        {
            _PreservedValue = preserved;
            _Value = preserved;
            _Max = max;
            _Min = min;
            _Step = step;
        }


        public int PreservedValue
        {
            get { return _PreservedValue; }
            // Setting the preserved value also resets the current value, without clamping.
            set { _PreservedValue = value; _Value = value; }
        }

        public int Step
        {
            get { return _Step; }
            set { _Step = value; }
        }

        public int Value
        {
            get { return _Value; }
            // Clamps to Min and then to Max, so if Min exceeds Max the result is Max.
            set 
            {
                _Value = Math.Max(value, _Min);
                _Value = Math.Min(_Value, _Max);
            }
        }

        public int Min
        {
            get { return _Min; }
            set { _Min = value; }
        }

        public int Max
        {
            get { return _Max; }
            set { _Max = value; }
        }

        /// <summary>
        /// Wraps to Max rather than by remainder: with Min 0, Max 10, Step 3 and Value 1, Down
        /// gives 10.
        /// </summary>
        public void Down()
        {
            int next = _Value - _Step;
            _Value = next < Min ? _Max : next;
        }

        /// <summary>
        /// Likewise wraps to Min, so Value 9 with Step 3 and Max 10 becomes Min.
        /// </summary>
        public void Up()
        {
            int next = _Value + _Step;
            _Value = next > Max ? _Min : next;
        }

        public void Cancel()
        {
            _Value = _PreservedValue;
        }

        public void OK()
        {
            _PreservedValue = _Value;
        }
    }

    public interface IUpDownValue
    {
        int Step { get; set; }
		int Min { get; set; }
		int Max { get; set; }

        int Value { get; }
        int PreservedValue { get; set; }
        void Down();
        void Up();
        void Cancel();
        void OK();
    }
}
