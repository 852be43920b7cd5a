/*
 * Event with no values: the implicit constructor hands the base an empty array.
 */
namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public class LocalMultipleInstancesResponseEventArgs : MediatorEventArgs
    {
    }
}
