// Stand-in for the radar scanner (a device): keeps what the UI sets and publishes each change as the scanner reports it.
using System;
using Torrimex.Obdatra.Common.UnitConversion.Constants;
using Torrimex.Obdatra.EventMediator;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.SharedLocalModules
{
    public class RadarHandler
    {
        private const int BearingSteps = 3600;
        private const int MaxRangeOffset = 255;
        private const double RangeNM = 1.5;
        private const byte FactoryMode = 1;
        private const byte FactoryValue = 128;
        private const byte RangeRiderMode = 4;

        /// <summary>
        /// A mode/value pair of the scanner (gain or sea clutter); mode 4 turns range rider on and keeps the mode.
        /// </summary>
        private sealed class Adjustment
        {
            private readonly Func<int, EventArgs> _ModeEvent;
            private readonly Func<bool, EventArgs> _RangeRiderEvent;
            private readonly Func<byte, EventArgs> _ValueEvent;

            public Adjustment(Func<int, EventArgs> modeEvent, Func<bool, EventArgs> rangeRiderEvent, Func<byte, EventArgs> valueEvent)
            {
                _ModeEvent = modeEvent;
                _RangeRiderEvent = rangeRiderEvent;
                _ValueEvent = valueEvent;
                Mode = FactoryMode;
                Value = FactoryValue;
            }

            private byte _Mode;
            public byte Mode
            {
                get { return _Mode; }
                private set { _Mode = value; }
            }

            private byte _Value;
            public byte Value
            {
                get { return _Value; }
                private set { _Value = value; }
            }

            private bool _RangeRider;
            public bool RangeRider
            {
                get { return _RangeRider; }
                private set { _RangeRider = value; }
            }

            public void Set(byte mode, byte value)
            {
                bool rangeRider = mode == RangeRiderMode;
                bool modeChanged = !rangeRider && mode != Mode;
                bool rangeRiderChanged = rangeRider != RangeRider;
                bool valueChanged = value != Value;
                if (!rangeRider)
                {
                    Mode = mode;
                }
                RangeRider = rangeRider;
                Value = value;

                if (modeChanged)
                {
                    EventMediatorFacade.Publish(_ModeEvent(mode));
                }
                if (rangeRiderChanged)
                {
                    EventMediatorFacade.Publish(_RangeRiderEvent(rangeRider));
                }
                if (valueChanged)
                {
                    EventMediatorFacade.Publish(_ValueEvent(Percent(value)));
                }
            }
        }

        private readonly Adjustment _Gain = new Adjustment(
            delegate(int m) { return new LocalControlGainEventArgs(m); },
            delegate(bool r) { return new LocalGainRangeRiderModeChangedEventArgs(r); },
            delegate(byte v) { return new LocalGainEventArgs(v); });
        private readonly Adjustment _Sea = new Adjustment(
            delegate(int m) { return new LocalControlSTCSeaEventArgs(m); },
            delegate(bool r) { return new LocalSeaRangeRiderModeChangedEventArgs(r); },
            delegate(byte v) { return new LocalSTCSeaEventArgs(v); });
        private RadarStatusEnum _Status = RadarStatusEnum.StandBy;
        private byte _STCRainValue;
        private ushort _ZeroBearingOffset;
        private ushort _PresetBearingOffset;
        private int _ZeroRangeOffset;
        private int _PresetRangeOffset;

        public RadarHandler()
        {
            _Range = Distance.Meters(RangeNM * 1852);
        }

        public RadarStatusEnum Status
        {
            get { return _Status; }
            set
            {
                if (value == _Status)
                {
                    return;
                }
                bool simulateChanged = (value == RadarStatusEnum.Simulate) != IsInSimulateMode;
                _Status = value;
                EventMediatorFacade.Publish(new LocalStatusEventArgs(value));
                if (simulateChanged)
                {
                    EventMediatorFacade.Publish(new LocalSimulateModeChangedEventArgs(IsInSimulateMode));
                }
            }
        }

        private readonly Distance _Range;
        public Distance Range
        {
            get { return _Range; }
        }

        public bool IsInSimulateMode
        {
            get { return _Status == RadarStatusEnum.Simulate; }
        }

        public bool IsMARPASupported
        {
            get { return true; }
        }

        #region Gain, sea and rain

        public byte GainMode
        {
            get { return _Gain.Mode; }
            set { _Gain.Set(value, _Gain.Value); }
        }

        public byte GainValue
        {
            get { return _Gain.Value; }
        }

        public bool IsGainRangeRiderSet
        {
            get { return _Gain.RangeRider; }
        }

        public byte STCSeaMode
        {
            get { return _Sea.Mode; }
            set { _Sea.Set(value, _Sea.Value); }
        }

        public byte STCSeaValue
        {
            get { return _Sea.Value; }
        }

        public bool IsSeaRangeRiderSet
        {
            get { return _Sea.RangeRider; }
        }

        public byte STCRainValue
        {
            get { return _STCRainValue; }
            set
            {
                if (value != _STCRainValue)
                {
                    _STCRainValue = value;
                    EventMediatorFacade.Publish(new LocalFTCEventArgs(Percent(value)));
                }
            }
        }

        public void SetGain(byte mode, byte value)
        {
            _Gain.Set(mode, value);
        }

        public void SetSea(byte mode, byte value)
        {
            _Sea.Set(mode, value);
        }

        /// <summary>
        /// The scanner reports values in percent.
        /// </summary>
        private static byte Percent(byte value)
        {
            return (byte)Math.Round(Conversion.BytesToPercentage(value));
        }

        #endregion

        #region Installation: bearing alignment (tenths of a degree) and range offset

        public ushort ZeroBearingOffset
        {
            get { return _ZeroBearingOffset; }
        }

        public int ZeroRangeOffset
        {
            get { return _ZeroRangeOffset; }
        }

        public void ZeroBearingChanged(bool up, int by)
        {
            int offset = (_ZeroBearingOffset + (up ? by : -by)) % BearingSteps;
            SetBearingOffset((ushort)(offset < 0 ? offset + BearingSteps : offset));
        }

        public void ZeroRangeOffsetChanged(bool up, int by)
        {
            SetRangeOffset(Math.Max(0, Math.Min(MaxRangeOffset, _ZeroRangeOffset + (up ? by : -by))));
        }

        public void SetZeroBearingOffsetPresetValue()
        {
            _PresetBearingOffset = _ZeroBearingOffset;
        }

        public void SetZeroRangeOffsetPresetValue()
        {
            _PresetRangeOffset = _ZeroRangeOffset;
        }

        public void CancelZeroBearingOffset()
        {
            SetBearingOffset(_PresetBearingOffset);
        }

        public void CancelZeroRangeOffset()
        {
            SetRangeOffset(_PresetRangeOffset);
        }

        private void SetBearingOffset(ushort offset)
        {
            if (offset != _ZeroBearingOffset)
            {
                _ZeroBearingOffset = offset;
                EventMediatorFacade.Publish(new LocalBearingOffsetChangedEventArgs(offset));
            }
        }

        private void SetRangeOffset(int offset)
        {
            if (offset != _ZeroRangeOffset)
            {
                _ZeroRangeOffset = offset;
                EventMediatorFacade.Publish(new LocalRangeOffsetChangedEventArgs(offset));
            }
        }

        #endregion

        public void ResetToTheFactoryDefaultSetting()
        {
            _Gain.Set(FactoryMode, FactoryValue);
            _Sea.Set(FactoryMode, FactoryValue);
            STCRainValue = 0;
            SetBearingOffset(0);
            SetRangeOffset(0);
            _PresetBearingOffset = 0;
            _PresetRangeOffset = 0;
        }
    }
}
