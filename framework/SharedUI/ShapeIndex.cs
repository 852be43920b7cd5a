using System;

namespace Torrimex.Obdatra.SharedUI
{
    public class ShapeIndex
    {
        public ShapeIndex(int index) { }
    }
}
