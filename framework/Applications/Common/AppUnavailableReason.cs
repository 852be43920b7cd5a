namespace Torrimex.Obdatra.Applications.Common
{
    public enum AppUnavailableReason
    {
        Available,
        ServerError,
        ChartHandlerNotAvailable
    }
}
