using System;

namespace Torrimex.Obdatra.SharedUI
{
    public class SharedShapeResources
    {
        public static SharedShapeResources Instance { get; }
        public void SetPalette() { }
    }
}
