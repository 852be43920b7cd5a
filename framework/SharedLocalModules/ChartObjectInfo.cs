/*
 * Carries a chart object's long description and its pictures, both set once at construction and
 * handed out as given.
 */
using System.Drawing;

namespace Torrimex.Obdatra.SharedLocalModules
{
    public class ChartObjectInfo
    {
        public ChartObjectInfo(string longInfo, Bitmap[] pictures)
        {
            _LongInfo = longInfo;
            _Pictures = pictures;
        }

        private readonly string _LongInfo;
        public string LongInfo
        {
            get { return _LongInfo; }
        }

        private readonly Bitmap[] _Pictures;
        /// <summary>
        /// The stored array itself is returned, so callers share it with this object.
        /// </summary>
        public Bitmap[] Pictures
        {
            get { return _Pictures; }
        }
    }
}
