using System;
using System.Windows.Forms;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedUI;

namespace Torrimex.Obdatra.UICanvas
{
    public class Canvas : System.Windows.Forms.UserControl
    {
        public Control PaneBaseForm { get; set; }
        public IViewHandler ViewHandler { get; set; }
        public GlobePoint Center { get; set; }
        public double MapScale { get; set; }
        public Angle Azimuth { get; set; }
        public System.Drawing.Pen[] PenSet { get; }
        public System.Drawing.Brush[] BrushSet { get; }
        public Layer GetLayer(string name) { throw new NotImplementedException(); }
        public void Add(Layer layer) { }
        public IGlobeContext GetContext() { throw new NotImplementedException(); }
        public void SetCursor(Cursor cursor) { }
        public void Redraw() { }
        public IShape FindFirst(Layer.ISearch search, out Layer layer) { throw new NotImplementedException(); }
        public IShape FindNearest(GlobePoint pos) { throw new NotImplementedException(); }
    }
}
