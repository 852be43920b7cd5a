using System;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.SharedLocalModules
{
    public class RadarHandler
    {
        public RadarStatusEnum Status { get; set; }
        public Distance Range { get; }
        public byte GainMode { get; set; }
        public byte GainValue { get; }
        public byte STCSeaMode { get; set; }
        public byte STCSeaValue { get; }
        public byte STCRainValue { get; set; }
        public bool IsGainRangeRiderSet { get; }
        public bool IsSeaRangeRiderSet { get; }
        public bool IsInSimulateMode { get; }
        public bool IsMARPASupported { get; }
        public ushort ZeroBearingOffset { get; }
        public int ZeroRangeOffset { get; }
        public void SetGain(byte mode, byte value) { }
        public void SetSea(byte mode, byte value) { }
        public void ZeroBearingChanged(bool up, int by) { }
        public void ZeroRangeOffsetChanged(bool up, int by) { }
        public void SetZeroBearingOffsetPresetValue() { }
        public void SetZeroRangeOffsetPresetValue() { }
        public void CancelZeroBearingOffset() { }
        public void CancelZeroRangeOffset() { }
        public void ResetToTheFactoryDefaultSetting() { }
    }
}
