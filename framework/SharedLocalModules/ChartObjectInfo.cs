using System.Drawing;

namespace Torrimex.Obdatra.SharedLocalModules
{
    public class ChartObjectInfo
    {
        public ChartObjectInfo(string longInfo, Bitmap[] pictures)
        {
            LongInfo = longInfo;
            Pictures = pictures;
        }

        public string LongInfo { get; }
        public Bitmap[] Pictures { get; }
    }
}
