using System;
using System.Windows.Forms;

namespace Torrimex.Obdatra.UICanvas
{
    public class CursorManager
    {
        public static CursorManager Instance { get; }
        public Cursor EditCursor { get; }
        public Cursor MoveCursor { get; }
        public Cursor ViewCursor { get; }
        public Cursor RadiusCursor { get; }
        public bool MissingFeature(CursorFeature feature) { throw new NotImplementedException(); }
    }
}
