using System;
using System.Drawing;

namespace Torrimex.Obdatra.SharedUI
{
    public class UserObjectResources
    {
        public static UserObjectResources Instance() { throw new NotImplementedException(); }
        public static UserObjectResources Instance(DraggableHandleType type) { throw new NotImplementedException(); }
        public Color GetColor(byte colorIndex) { throw new NotImplementedException(); }
        public System.Drawing.Pen GetSharedPen(UOColorEnum color) { throw new NotImplementedException(); }
        public void SetPalette() { }
    }
}
