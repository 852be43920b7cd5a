/*
 * Handler signature taking AISUpdateSafetyMessageEventArgs, an event data type without members.
 */
namespace Torrimex.Obdatra.SharedLocalModules.AIS
{
    public delegate void AISUpdateSafetyMessageDelegate(object sender, AISUpdateSafetyMessageEventArgs e);
}
