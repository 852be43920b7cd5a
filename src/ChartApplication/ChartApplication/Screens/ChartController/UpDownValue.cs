using System;

namespace Torrimex.Obdatra.Applications.Chart
{
    public class UpDownValue : IUpDownValue
    {
        int _PreservedValue;
        int _Value;
        int _Fraction;
        int _Min;
        int _Max;

        public UpDownValue() : this(0,0,0,0)
        {
        }

        public UpDownValue(int preserved, int fraction, int min, int max)
        {
            _PreservedValue = preserved;
            _Value = preserved;
            _Max = max;
            _Min = min;
            _Fraction = fraction;
        }


        public int PreservedValue
        {
            get { return _PreservedValue; }
            set { _PreservedValue = value; _Value = value; }
        }

        public int Fraction
        {
            get { return _Fraction; }
            set { _Fraction = value; }
        }

        public int Value
        {
            get { return _Value; }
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

        public void Down()
        {
            int d = _Value - _Fraction;
            _Value = d < Min ? _Max : d;
        }

        public void Up()
        {
            int d = _Value + _Fraction;
            _Value = d > Max ? _Min : d;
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
        int Fraction { get; set; }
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
