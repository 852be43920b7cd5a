namespace Torrimex.Obdatra.Applications.AbstractChart
{
    public enum RadarLayerEnum
    {
        RadarLayer,
        HistorySymbolLayer
    }
}
