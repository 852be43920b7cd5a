using System;

namespace Torrimex.Obdatra.EventMediatorPublishableEvents
{
    public class LocalMultipleInstancesResponseEventArgs : MediatorEventArgs
    {
        public LocalMultipleInstancesResponseEventArgs(Type type, bool response, bool timeout, string request) : base(type, response, timeout, request) { }
    }
}
