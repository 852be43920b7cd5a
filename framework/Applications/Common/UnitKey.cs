namespace Torrimex.Obdatra.Applications.Common
{
    public class UnitKey
    {
    }
}
