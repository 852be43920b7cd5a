namespace Torrimex.Obdatra.Applications.AbstractChart
{
    /// <summary>
    /// Chart modes as view levels to go back (AbstractUIMediator.Pop): Normal is the main view.
    /// </summary>
    public enum ChartMode
    {
        ChartMode_Normal = -1
    }
}
