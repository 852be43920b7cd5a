using System;

namespace Torrimex.Obdatra.UICanvas
{
    public class CanvasDiagnostics
    {
        public CanvasDiagnostics(Canvas canvas) { }
        protected Canvas _Canvas;
        protected void StartReport() { }
        protected string EndReport() { throw new NotImplementedException(); }
        protected void Error(int code, string format, params object[] args) { }
        protected Layer AssertDefaultLayerSettings(string layerName) { throw new NotImplementedException(); }
        protected Layer AssertLayerSettings(string layerName, params LayerSetting[] settings) { throw new NotImplementedException(); }
        protected void AssertShapeCount(Layer layer, Type shapeType, int min, int max) { }
        protected void AssertShapeType(Layer layer, Type shapeType) { }
        public class SearchShape : global::Torrimex.Obdatra.UICanvas.Layer.ISearch
        {
            public SearchShape(IShape shape) { }
            public bool Match(IShape shape) { throw new NotImplementedException(); }
        }
    }
}
