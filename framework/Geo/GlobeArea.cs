using System;

namespace Torrimex.Obdatra.Geo
{
    public class GlobeArea
    {
        public void Draw(IGlobeContext g) { }
    }
}
