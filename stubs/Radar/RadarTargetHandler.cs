// Stand-in for the MARPA target tracker of the radar: acquired targets shown on the radar layer of each attached canvas.
using System;
using System.Collections.Generic;
using Torrimex.Obdatra.Applications.AbstractChart;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.SharedLocalModules
{
    public class RadarTargetHandler
    {
        private readonly Dictionary<Guid, GlobePoint> _Targets = new Dictionary<Guid, GlobePoint>();
        private readonly List<Canvas> _Canvases = new List<Canvas>();

        public void AcquireTarget(GlobePoint pos)
        {
            Guid id = Guid.NewGuid();
            _Targets[id] = pos;
            foreach (Canvas canvas in _Canvases)
            {
                RadarLayer(canvas).Add(new TargetSymbol(id, pos));
                canvas.Redraw();
            }
        }

        public void DeleteTarget(Guid id)
        {
            _Targets.Remove(id);
            foreach (Canvas canvas in _Canvases)
            {
                Layer layer = RadarLayer(canvas);
                List<TargetSymbol> symbols = new List<TargetSymbol>();
                foreach (object shape in layer.FindAll())
                {
                    TargetSymbol target = shape as TargetSymbol;
                    if (target != null && target.ID == id)
                    {
                        symbols.Add(target);
                    }
                }
                foreach (TargetSymbol symbol in symbols)
                {
                    layer.Remove(symbol);
                }
                canvas.Redraw();
            }
        }

        public void DeleteAllTargets()
        {
            foreach (Guid id in new List<Guid>(_Targets.Keys))
            {
                DeleteTarget(id);
            }
        }

        public void AttachCanvas(IMapCanvas mapCanvas)
        {
            Canvas canvas = (Canvas)mapCanvas;
            if (_Canvases.Contains(canvas))
            {
                return;
            }
            _Canvases.Add(canvas);
            Layer layer = RadarLayer(canvas);
            foreach (KeyValuePair<Guid, GlobePoint> target in _Targets)
            {
                layer.Add(new TargetSymbol(target.Key, target.Value));
            }
            canvas.Redraw();
        }

        public void DetachCanvas(IMapCanvas mapCanvas)
        {
            Canvas canvas = (Canvas)mapCanvas;
            if (_Canvases.Remove(canvas))
            {
                RadarLayer(canvas).Remove(typeof(TargetSymbol));
                canvas.Redraw();
            }
        }

        private static Layer RadarLayer(Canvas canvas)
        {
            string name = RadarLayerEnum.RadarLayer.ToString();
            Layer layer = canvas.GetLayer(name);
            if (layer == null)
            {
                layer = new Layer(name);
                canvas.Add(layer);
            }
            return layer;
        }
    }
}
