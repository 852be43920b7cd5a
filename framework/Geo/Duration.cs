using System;

namespace Torrimex.Obdatra.Geo
{
    public struct Duration
    {
        public string ToShortString() { throw new NotImplementedException(); }
        public static Distance operator *(Duration t, Speed s) { throw new NotImplementedException(); }
    }
}
