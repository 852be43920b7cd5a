using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.UICanvas
{
    /// <summary>
    /// Debug shape writing its Label at the top left of the canvas.
    /// </summary>
    public class DebugTextSymbol : IShape
    {
        public bool Contains(IGlobeContext g, GlobePoint pos) { return false; }

        public void Draw(IGlobeContext g)
        {
            if (!string.IsNullOrEmpty(Label))
            {
                g.Graphics.DrawString(Label, g.Font, g.GetSharedBrush(Colors.ChartWidget), 4, 4);
            }
        }

        private string _Label;
        public string Label
        {
            get { return _Label; }
            set { _Label = value; }
        }
        public void Move(GlobePoint pos) { }
        public void OnRemove() { }
    }
}
