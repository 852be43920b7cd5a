// Stand-in for the C-Map chart database: chart cells, objects, supplementary layers and tide stations read from ChartObjects.txt.
using System;
using System.Collections.Generic;
using System.Drawing;
using Torrimex.Obdatra.Common;
using Torrimex.Obdatra.Common.UnitConversion;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.Stubs;

namespace Torrimex.Obdatra.Applications.Chart.CMap
{
    internal sealed class ChartObject
    {
        public string Kind;
        public string Name;
        public GlobePoint Position;
        public int Layer;
        public int Photos;
        public string Details;

        public string LongInfo
        {
            get
            {
                string position = String.Format(NauticalFormatProvider.Instance, "{0:ns.Latitude} {1:ns.Longitude}", Position.LatDeg, Position.LonDeg);
                return Name + " (" + Kind + ")" + Environment.NewLine + position + Environment.NewLine + Details;
            }
        }
    }

    internal sealed class ChartCell
    {
        public double South;
        public double West;
        public double North;
        public double East;
    }

    internal sealed class ChartLayer
    {
        public int ID;
        public string Description;
        public bool Enabled;
    }

    internal sealed class ChartData
    {
        public readonly List<ChartCell> Cells = new List<ChartCell>();
        public readonly List<ChartLayer> Layers = new List<ChartLayer>();
        public readonly List<ChartObject> Objects = new List<ChartObject>();
        public readonly List<TidePosition> Stations = new List<TidePosition>();

        public static ChartData Load()
        {
            ChartData data = new ChartData();
            foreach (string[] r in StubData.Records("ChartObjects.txt"))
            {
                switch (r[0])
                {
                    case "CELL":
                        data.Cells.Add(new ChartCell { South = StubData.Number(r[2]), West = StubData.Number(r[3]), North = StubData.Number(r[4]), East = StubData.Number(r[5]) });
                        break;
                    case "LAYER":
                        data.Layers.Add(new ChartLayer { ID = int.Parse(r[1]), Description = r[2], Enabled = r[3] == "1" });
                        break;
                    case "OBJECT":
                        data.Objects.Add(new ChartObject { Kind = r[1], Name = r[2], Position = StubData.Position(r[3], r[4]), Layer = int.Parse(r[5]), Photos = int.Parse(r[6]), Details = r[7] });
                        break;
                    case "TIDE":
                        double[] constants = new double[r.Length - 6];
                        for (int i = 0; i < constants.Length; i++)
                        {
                            constants[i] = StubData.Number(r[i + 6]);
                        }
                        data.Stations.Add(new TidePosition(r[1], StubData.Position(r[2], r[3]), TimeSpan.FromHours(StubData.Number(r[4])), StubData.Number(r[5]), constants));
                        break;
                }
            }
            return data;
        }

        /// <summary>
        /// The items within the chart query area (in screen pixels) of a point, nearest first.
        /// </summary>
        public static List<T> Near<T>(IGlobeContext g, GlobePoint at, IEnumerable<T> items, Func<T, GlobePoint> position)
        {
            Point centre = g.ToDev(at);
            List<T> near = new List<T>();
            List<double> distances = new List<double>();
            foreach (T item in items)
            {
                double pixels = Pixels(centre, g.ToDev(position(item)));
                if (pixels <= AppSettingsHelper.ChartQueryArea)
                {
                    int i = distances.Count;
                    while (i > 0 && distances[i - 1] > pixels)
                    {
                        i--;
                    }
                    near.Insert(i, item);
                    distances.Insert(i, pixels);
                }
            }
            return near;
        }

        private static double Pixels(Point a, Point b)
        {
            double dx = a.X - b.X;
            double dy = a.Y - b.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }
    }
}
