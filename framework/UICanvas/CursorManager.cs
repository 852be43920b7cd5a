using System.Windows.Forms;

namespace Torrimex.Obdatra.UICanvas
{
    public class CursorManager
    {
        private static readonly CursorManager _Instance = new CursorManager();
        public static CursorManager Instance
        {
            get { return _Instance; }
        }

        public Cursor EditCursor { get { return Cursors.Cross; } }
        public Cursor MoveCursor { get { return Cursors.SizeAll; } }
        public Cursor ViewCursor { get { return Cursors.Default; } }
        public Cursor RadiusCursor { get { return Cursors.SizeNWSE; } }

        /// <summary>
        /// True when the pointing device lacks the feature (a plain mouse has no sticky move: the canvas emulates it).
        /// </summary>
        public bool MissingFeature(CursorFeature feature)
        {
            return feature == CursorFeature.StickyMouseMove;
        }
    }
}
