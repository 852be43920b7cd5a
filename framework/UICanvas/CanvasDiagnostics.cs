/*
 * Gives subclasses a report they build between StartReport and EndReport. Each Error call counts
 * one error and appends a line "E<code>: text", and the assertions check layers on the canvas and
 * the shapes in them. EndReport puts the error count before the lines. Codes: 101 missing layer,
 * 102 wrong setting, 103 shape count out of range, 104 wrong shape type.
 */
using System;
using System.Text;

namespace Torrimex.Obdatra.UICanvas
{
    /// <summary>
    /// Helpers of a canvas consistency report: numbered errors and layer/shape assertions.
    /// </summary>
    public class CanvasDiagnostics
    {
        /// <summary>
        /// Visible, Findable and Enabled are the default settings and also the full set that each
        /// layer check compares.
        /// </summary>
        private static readonly LayerSetting[] DefaultSettings = { LayerSetting.Visible, LayerSetting.Findable, LayerSetting.Enabled };

        protected Canvas _Canvas;
        private StringBuilder _Report = new StringBuilder();
        private int _Errors;

        public CanvasDiagnostics(Canvas canvas)
        {
            _Canvas = canvas;
        }

        protected void StartReport()
        {
            _Report = new StringBuilder();
            _Errors = 0;
        }

        protected string EndReport()
        {
            return string.Format("{0} error(s){1}{2}", _Errors, Environment.NewLine, _Report);
        }

        protected void Error(int code, string format, params object[] args)
        {
            _Errors++;
            // With no arguments the format text is used as is, so braces in it are not treated as
            // placeholders.
            _Report.AppendFormat("E{0}: ", code).AppendLine(args.Length == 0 ? format : string.Format(format, args));
        }

        protected Layer AssertDefaultLayerSettings(string layerName)
        {
            return AssertLayerSettings(layerName, DefaultSettings);
        }

        /// <summary>
        /// The layer when it exists with exactly the given settings on, otherwise null (and an error).
        /// </summary>
        protected Layer AssertLayerSettings(string layerName, params LayerSetting[] settings)
        {
            Layer layer = _Canvas.GetLayer(layerName);
            if (layer == null)
            {
                Error(101, "Layer {0} missing", layerName);
                return null;
            }
            bool ok = true;
            // Each of the three settings must be on exactly when it is listed. For example,
            // passing {Visible} for a layer that is also Findable reports one 102 error for
            // Findable and returns null.
            foreach (LayerSetting setting in DefaultSettings)
            {
                bool on = setting == LayerSetting.Visible ? layer.Visible : setting == LayerSetting.Findable ? layer.Findable : layer.Enabled;
                if (on != (Array.IndexOf(settings, setting) >= 0))
                {
                    Error(102, "Layer {0}: {1} is {2}", layerName, setting, on);
                    ok = false;
                }
            }
            return ok ? layer : null;
        }

        protected void AssertShapeCount(Layer layer, Type shapeType, int min, int max)
        {
            // Counts only shapes of shapeType or a type derived from it; other shapes are ignored,
            // and the min..max range is inclusive.
            int count = 0;
            foreach (IShape shape in layer.FindAll())
            {
                if (shapeType.IsInstanceOfType(shape))
                {
                    count++;
                }
            }
            if (count < min || count > max)
            {
                Error(103, "Layer {0}: {1} x {2}, expected {3}..{4}", layer.Name, count, shapeType.Name, min, max);
            }
        }

        protected void AssertShapeType(Layer layer, Type shapeType)
        {
            foreach (IShape shape in layer.FindAll())
            {
                if (!shapeType.IsInstanceOfType(shape))
                {
                    Error(104, "Layer {0}: {1} is not a {2}", layer.Name, shape, shapeType.Name);
                }
            }
        }

        /// <summary>
        /// Matches by reference, so one given shape instance can be found through Layer.ISearch.
        /// </summary>
        public class SearchShape : Layer.ISearch
        {
            private readonly IShape _Shape;

            public SearchShape(IShape shape)
            {
                _Shape = shape;
            }

            public bool Match(IShape shape)
            {
                return ReferenceEquals(shape, _Shape);
            }
        }
    }
}
