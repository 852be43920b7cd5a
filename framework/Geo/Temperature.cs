using System;

namespace Torrimex.Obdatra.Geo
{
    public struct Temperature
    {
        public static readonly Temperature Unknown;
        public double InCelsius { get; }
        public bool IsUnknown() { throw new NotImplementedException(); }
    }
}
