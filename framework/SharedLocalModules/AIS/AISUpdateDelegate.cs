/*
 * Signature of handlers receiving AISUpdateDataEventArgs, which carries no data.
 */
namespace Torrimex.Obdatra.SharedLocalModules.AIS
{
    public delegate void AISUpdateDelegate(object sender, AISUpdateDataEventArgs e);
}
