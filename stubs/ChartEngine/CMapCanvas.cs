// Stand-in for the C-Map chart canvas: paints a plain chart and answers chart-object queries from the engine's data.
using System;
using System.Collections.Generic;
using System.Drawing;
using Torrimex.Obdatra.Applications.AbstractChart;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;

namespace Torrimex.Obdatra.Applications.Chart.CMap
{
    public class CMapCanvas : Torrimex.Obdatra.Applications.AbstractChart.ChartCanvas
    {
        // Sea and ink colours of the Day, Dusk and Night palettes.
        private static readonly Color[] SeaColours = { Color.FromArgb(200, 228, 248), Color.FromArgb(70, 96, 128), Color.FromArgb(8, 16, 36) };
        private static readonly Color[] InkColours = { Color.FromArgb(60, 60, 60), Color.FromArgb(200, 200, 200), Color.FromArgb(120, 80, 40) };
        // Grid spacings in degrees, finest first.
        private static readonly double[] GridSteps = { 1 / 60.0, 2 / 60.0, 5 / 60.0, 10 / 60.0, 0.5, 1, 2, 5, 10, 30 };
        private const int MaxGridLines = 8;

        private readonly CMapEngine _Engine;

        public CMapCanvas(string viewName, object implementation) : base(viewName)
        {
            _Engine = (CMapEngine)implementation;
        }

        public override ITideDiagram TideDiagram
        {
            get { return new CMapTideDiagram(); }
        }

        protected override void DrawChart(IGlobeContext g)
        {
            int palette = (int)SharedModuleManager.ChartHandler.ChartPalette;
            g.Graphics.Clear(SeaColours[palette]);
            using (System.Drawing.Pen pen = new System.Drawing.Pen(InkColours[palette]))
            using (SolidBrush brush = new SolidBrush(InkColours[palette]))
            {
                if (Settings.ShowMapBoundaries)
                {
                    foreach (ChartCell cell in _Engine.Cells)
                    {
                        g.Graphics.DrawPolygon(pen, new[]
                        {
                            Dev(g, cell.South, cell.West), Dev(g, cell.North, cell.West),
                            Dev(g, cell.North, cell.East), Dev(g, cell.South, cell.East)
                        });
                    }
                }
                if (Settings.LatLonGrid)
                {
                    DrawGrid(g, pen);
                }
                foreach (ChartObject o in ShownObjects())
                {
                    Point p = g.ToDev(o.Position);
                    g.Graphics.FillEllipse(brush, p.X - 2, p.Y - 2, 5, 5);
                }
                if (TidesCurrents)
                {
                    foreach (TidePosition station in SharedModuleManager.TidesHandler.Stations)
                    {
                        Point p = g.ToDev(station.Position);
                        g.Graphics.DrawPolygon(pen, new[] { new Point(p.X, p.Y - 6), new Point(p.X - 5, p.Y + 4), new Point(p.X + 5, p.Y + 4) });
                    }
                }
            }
        }

        /// <summary>
        /// Names of the chart objects within the query area of the point (only the nearest when nearestOnly).
        /// </summary>
        public override ChartObjectInfo QuickInfo(GlobePoint pos, bool nearestOnly)
        {
            List<ChartObject> found = ObjectsAt(pos);
            if (nearestOnly)
            {
                found = found.GetRange(0, Math.Min(1, found.Count));
            }
            return new ChartObjectInfo(string.Join(Environment.NewLine, found.ConvertAll(delegate(ChartObject o) { return o.Name; })), new Bitmap[0]);
        }

        /// <summary>
        /// Full descriptions and photos of the chart objects within the query area of the point.
        /// </summary>
        public override ChartObjectInfo FullInfo(GlobePoint pos)
        {
            List<ChartObject> found = ObjectsAt(pos);
            string text = string.Join(Environment.NewLine + Environment.NewLine, found.ConvertAll(delegate(ChartObject o) { return o.LongInfo; }));
            List<Bitmap> pictures = new List<Bitmap>();
            foreach (ChartObject o in found)
            {
                for (int i = 1; i <= o.Photos; i++)
                {
                    pictures.Add(Photo(string.Format("{0} - {1}/{2}", o.Name, i, o.Photos)));
                }
            }
            return new ChartObjectInfo(text, pictures.ToArray());
        }

        private List<ChartObject> ObjectsAt(GlobePoint pos)
        {
            return ChartData.Near(GetContext(), pos, ShownObjects(), delegate(ChartObject o) { return o.Position; });
        }

        private IEnumerable<ChartObject> ShownObjects()
        {
            return _Engine.Objects.FindAll(delegate(ChartObject o) { return IsLayerShown(o.Layer); });
        }

        private bool IsLayerShown(int vadID)
        {
            switch (vadID)
            {
                case 0:
                    return true;
                case 185:
                    return GMDSSAreas;
                case 186:
                    return SARStations;
                case 188:
                    return RoadsPOI;
                case 193:
                    return Terrain;
                default:
                    return _Engine.IsLayerEnabled(vadID);
            }
        }

        private void DrawGrid(IGlobeContext g, System.Drawing.Pen pen)
        {
            double south = 90, north = -90, west = 180, east = -180;
            foreach (Point corner in new[] { new Point(0, 0), new Point(Width, 0), new Point(0, Height), new Point(Width, Height) })
            {
                GlobePoint p = g.ToGlobe(corner);
                south = Math.Min(south, p.LatDeg);
                north = Math.Max(north, p.LatDeg);
                west = Math.Min(west, p.LonDeg);
                east = Math.Max(east, p.LonDeg);
            }
            double span = Math.Max(north - south, east - west);
            double step = Array.Find(GridSteps, delegate(double s) { return span / s <= MaxGridLines; });
            if (step == 0)
            {
                step = GridSteps[GridSteps.Length - 1];
            }
            for (double lat = Math.Ceiling(south / step) * step; lat <= north; lat += step)
            {
                g.Graphics.DrawLine(pen, Dev(g, lat, west), Dev(g, lat, east));
            }
            for (double lon = Math.Ceiling(west / step) * step; lon <= east; lon += step)
            {
                g.Graphics.DrawLine(pen, Dev(g, south, lon), Dev(g, north, lon));
            }
        }

        private static Point Dev(IGlobeContext g, double lat, double lon)
        {
            return g.ToDev(new GlobePoint(Angle.Deg(lat), Angle.Deg(lon)));
        }

        /// <summary>
        /// A blank placeholder for a chart photo (the engine's photo database is not part of this program).
        /// </summary>
        private static Bitmap Photo(string caption)
        {
            Bitmap bitmap = new Bitmap(320, 240);
            using (Graphics g = Graphics.FromImage(bitmap))
            using (StringFormat centred = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                g.Clear(Color.Gainsboro);
                g.DrawRectangle(Pens.Gray, 0, 0, bitmap.Width - 1, bitmap.Height - 1);
                g.DrawString(caption, SystemFonts.DefaultFont, Brushes.DimGray, new RectangleF(0, 0, bitmap.Width, bitmap.Height), centred);
            }
            return bitmap;
        }
    }
}
